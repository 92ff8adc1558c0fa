/*
 * Holds the definition of one command parameter in read-only fields set once by the constructor,
 * plus the limit classes that a parameter can carry. Each limit class returns its bounds boxed as
 * object, so a consumer must cast Minimum, Maximum and Resolution to the type that the parameter's
 * ValueType implies: float for the float limits and int for the integer and string limits. String
 * limits report their length cap both as Maximum and as MaxStringLength, with a floor of 0. The
 * numeric limits report int.MaxValue as their string length. Integer user limits can produce an
 * independent copy through Copy.
 */
using System.Collections.Generic;
using Dratavia.BRABEVIO.Devices;
using Dratavia.BRABEVIO.Pelnerex;

namespace Dratavia.BRABEVIO.Commands
{
    #region SerendipityCommandParameter
    /// <summary>
    /// Represents a runtime command parameter.
    /// </summary>
    public class SerendipityCommandParameter
    {
        public readonly string Name;
        public readonly SerendipityCommandChannelType ChannelType;
        public readonly SerendipityCommandArgumentType ValueType;
        public readonly SerendipityCommandReadWriteMode ReadWriteMode;
        /// <summary>
        /// The row and column channel-type lists are stored as given, so they can be null when a
        /// definition names no such types. Linked parameters reuse the same list instances as the
        /// parameter they are built from, so changing a list's contents affects both.
        /// </summary>
        public readonly List<VirtualChannelType> rowVCTypes;
        public readonly List<PhysicalChannelType> rowPCTypes;
        public readonly List<VirtualChannelType> colVCTypes;
        public readonly List<PhysicalChannelType> colPCTypes;
        public readonly List<SerendipityCommandListValue> ListValues;
        /// <summary>
        /// One extent per index dimension. This is null when the definition has no index elements.
        /// </summary>
        public readonly List<int> IndicesExtents;
        /// <summary>
        /// Boxed value whose runtime type follows ValueType: bool, float, int or string.
        /// </summary>
        public readonly object DefaultValue;
        public readonly ISerendipityCommandSystemLimits SystemLimits;
        public readonly ISerendipityCommandUserLimits UserLimits;
        public readonly SerendipityCommandVisibility Visibility;
        public readonly bool DevDebug;
        public readonly SerendipityCommandParameterStorageType StorageType;
        public readonly bool PowerOnToDefault;
        public readonly bool EventSource;

        /// <summary>
        /// Stores each argument reference as given, with no validation or copying. The
        /// physical-channel lists come before the virtual-channel lists in the argument order,
        /// unlike the order of the fields.
        /// </summary>
        public SerendipityCommandParameter(
            string name, SerendipityCommandChannelType channelType, SerendipityCommandArgumentType valueType, SerendipityCommandReadWriteMode rwMode,
            List<PhysicalChannelType> rowPCTypes, List<PhysicalChannelType> colPCTypes, List<VirtualChannelType> rowVCTypes, List<VirtualChannelType> colVCTypes,
            List<SerendipityCommandListValue> listValues, List<int> indicesExtents, ISerendipityCommandSystemLimits sysLimits, ISerendipityCommandUserLimits userLimits,
            object defaultValue, SerendipityCommandVisibility visibility, bool devDebug, SerendipityCommandParameterStorageType storageType, bool powerOnToDefault, bool eventSource)
        {
            Name = name;
            ChannelType = channelType;
            ValueType = valueType;
            ReadWriteMode = rwMode;
            this.rowPCTypes = rowPCTypes;
            this.colPCTypes = colPCTypes;
            this.rowVCTypes = rowVCTypes;
            this.colVCTypes = colVCTypes;
            ListValues = listValues;
            IndicesExtents = indicesExtents;
            SystemLimits = sysLimits;
            UserLimits = userLimits;
            DefaultValue = defaultValue;
            Visibility = visibility;
            DevDebug = devDebug;
            StorageType = storageType;
            PowerOnToDefault = powerOnToDefault;
            EventSource = eventSource;
        }

        /// <summary>
        /// Null limits mean the parameter has none of that kind, so callers check these flags
        /// before they read the limit properties.
        /// </summary>
        public bool HasSystemLimits { get { return (SystemLimits != null); } }
        public bool HasUserLimits { get { return (UserLimits != null); } }
        /// <summary>
        /// How many channel names a command of this parameter names: one for a virtual channel,
        /// two (input, output) for the matrix, none otherwise.
        /// </summary>
        public int ChannelCount { get { return ChannelType == SerendipityCommandChannelType.VChannel ? 1 : ChannelType == SerendipityCommandChannelType.Matrix ? 2 : 0; } }
    }
    #endregion

    #region FloatSystemLimits Class
    /// <summary>
    /// Float System Limits Parameter.
    /// </summary>
    public class SerendipityCommandFloatSystemLimits : ISerendipityCommandSystemLimits
    {
        /// <summary>
        /// The step size between valid values. Together with the bounds, it is returned boxed as a
        /// float.
        /// </summary>
        private float resolution;
        private float maximum;
        private float minimum;

        public SerendipityCommandFloatSystemLimits(float res, float min, float max)
        {
            resolution = res;
            minimum = min;
            maximum = max;
        }

        #region ISerendipityCommandSystemLimits Members

        public object Resolution
        {
            get { return resolution; }
        }

        public object Maximum
        {
            get { return maximum; }
        }

        public object Minimum
        {
            get { return minimum; }
        }

        public int MaxStringLength
        {
            // Numeric limits put no cap on string length, so int.MaxValue is returned.
            get { return int.MaxValue; }
        }

        #endregion

    }
    #endregion

    #region IntSystemLimits Class
    /// <summary>
    /// Integer System Limits Parameter
    /// </summary>
    public class SerendipityCommandIntSystemLimits : ISerendipityCommandSystemLimits
    {
        private int maximum;
        private int minimum;

        public SerendipityCommandIntSystemLimits(int min, int max)
        {
            minimum = min;
            maximum = max;
        }

        #region ISerendipityCommandSystemLimits Members

        public object Resolution
        {
            // Integer values step by whole units, so the resolution is fixed at a boxed 1.
            get { return 1; }
        }

        public object Maximum
        {
            get { return maximum; }
        }

        public object Minimum
        {
            get { return minimum; }
        }
        public int MaxStringLength
        {
            get { return int.MaxValue; }
        }

        #endregion

    }
    #endregion

    #region StringSystemLimits Class
    /// <summary>
    /// String SystemLimits Parameter
    /// </summary>
    public class SerendipityCommandStringSystemLimits : ISerendipityCommandSystemLimits
    {
        private int maxStringLength;

        public SerendipityCommandStringSystemLimits(int maxStrLen)
        {
            maxStringLength = maxStrLen;
        }

        #region ISerendipityCommandSystemLimits Members

        public object Resolution
        {
            get { return 1; }
        }

        /// <summary>
        /// For strings, Maximum is the length cap rather than a value bound, and Minimum is always
        /// 0.
        /// </summary>
        public object Maximum
        {
            get { return maxStringLength; }
        }

        public object Minimum
        {
            get { return 0; }
        }
        public int MaxStringLength
        {
            get { return maxStringLength; }
        }

        #endregion

    }
    #endregion

    #region IntUserLimits Class
    /// <summary>
    /// Integer User Limits Parameter.
    /// </summary>
    public class SerendipityCommandIntUserLimits : ISerendipityCommandUserLimits
    {
        private int maximum;
        private int minimum;

        public SerendipityCommandIntUserLimits(int min, int max)
        {
            minimum = min;
            maximum = max;
        }

        #region ISerendipityCommandUserLimits Members

        public object Minimum
        {
            get { return minimum; }
        }

        public object Maximum
        {
            get { return maximum; }
        }

        /// <summary>
        /// Returns a new instance with the same bounds. Because the fields have no setters, the
        /// copy and the original always agree.
        /// </summary>
        public ISerendipityCommandUserLimits Copy()
        {
            return new SerendipityCommandIntUserLimits(minimum, maximum);
        }

        #endregion
    }
    #endregion
}
