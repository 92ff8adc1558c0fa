/*
 * Builds the system events that pass one CLink parameter, volume or mute, around a ring of
 * devices: each device's parameter is mapped to the next device, and the last device's to the
 * first. It first checks whether the chain already has such an event for every device. If so, it
 * returns an empty array and leaves the chain unchanged. Otherwise it removes every existing event
 * of that parameter, either by sending remove commands or by deleting them from the chain's event
 * list, and returns the new events for the caller to add.
 */
using System.Collections.Generic;

namespace Dratavia.BRABEVIO.Pelnerex
{
    public class CLinkParameterChainEvents : EventGenerator
    {
        #region Static Methods

        public static SerendipityEvent[] CreateCLinkVolumeChainEvents( DeviceChain devChain, bool generateCommands )
        {
            return (CreateCLinkParameterChainEvents(devChain, ParamCLinkVolume, EventLabelCLinkVolume, generateCommands));
        }

        public static SerendipityEvent[] CreateCLinkMuteChainEvents( DeviceChain devChain, bool generateCommands )
        {
            return (CreateCLinkParameterChainEvents(devChain, ParamCLinkMute, EventLabelCLinkMute, generateCommands));
        }

        private static SerendipityEvent[] CreateCLinkParameterChainEvents( DeviceChain devChain, string param, string evtLabel,
                                                                           bool generateCommands )
        {
            // The empty array is the result of every early return, and also the result for a chain
            // of one device.
            SerendipityEvent[] chainEvent = new SerendipityEvent[0];
            bool allDevicesHaveEvents = false;
            List<string> existingEventsNames = GetExistingCLinkParameterChainEventNames(devChain, param, out allDevicesHaveEvents);
            // When every device already has its link, nothing is cleaned up or rebuilt.
            if ( allDevicesHaveEvents )
            {
                return chainEvent;
            }

            // Cleanup runs before the device count is checked, so a chain with a single device
            // still loses its existing events for this parameter.
            CleanupCLinkParameterChainEvents(devChain, param, generateCommands);

            List<Dratavia.BRABEVIO.Devices.SerendipityDevice> devList = devChain.Devices;
            if ( devList == null )
            {
                return chainEvent;
            }
            if ( devList.Count > 1)
            {
                chainEvent = new SerendipityEvent[devList.Count];
                for (int i = 0; i < devList.Count; i++ )
                {
                    // Device IDs here are ring positions i+1, not bus IDs. With three devices, 1
                    // maps to 2, 2 maps to 3, and 3 wraps to 1, which gives the name "<label> 3 To
                    // 1".
                    int mapDeviceID = i+2;
                    if ( mapDeviceID > devList.Count )
                    {
                        mapDeviceID = 1;
                    }
                    // The source and the map action both name the same parameter, so each event
                    // copies one device's value onto the next device.
                    chainEvent[i] = new SerendipityEvent(string.Format("{0} {1} To {2}", evtLabel, i+1, mapDeviceID),
                                                                 new DeviceParameterEventSourceAndSink(i+1, param, null),
                                                                 AlwaysEventTrigger.Instance,
                                                                 new MapParameterEventAction(new DeviceParameterEventSourceAndSink(mapDeviceID, param, null)));
                }
            }

            return chainEvent;
        }

        private static List<string> GetExistingCLinkParameterChainEventNames( DeviceChain devChain, string param, out bool allDevicesHaveEvents )
        {
            List<string> existingEventsNames = new List<string>();
            string[] chainParam = new string[] { param };

            allDevicesHaveEvents = devChain.Devices.Count > 0;  // false if there are no devices!
            for (int i = 0; i < devChain.Devices.Count; i++)
            {
                bool foundBeginningChainKey = false;
                bool foundEndChainKey = false;

                // This check uses each device's BusID, and the target is BusID+1 wrapped to 1 when
                // it is above the device count. With four devices, bus 4 maps to bus 1.
                int sourceCodecBusID = devChain.Devices[i].BusID;
                int mapCodecBusID = devChain.Devices[i].BusID + 1;
                if ( mapCodecBusID > devChain.Devices.Count )
                {
                    mapCodecBusID = 1;
                }

                foreach ( SerendipityEvent evt in devChain.Events )
                {
                    // An event counts for this device only when it maps the parameter onto itself,
                    // from the codec at this bus to the codec at the next bus.
                    if ( evt.SourceParameterMatchesActionMapParameter(chainParam) && 
                         evt.HasCLinkCodecAsSource(sourceCodecBusID) && evt.HasCLinkCodecAsAction(mapCodecBusID) )
                    {
                        foundBeginningChainKey = true;
                        existingEventsNames.Add(evt.Name);
                    }
                    if ( i == devChain.Devices.Count-1 && 
                         evt.SourceParameterMatchesActionMapParameter(chainParam) && 
                         evt.HasCLinkCodecAsSource(sourceCodecBusID) && evt.HasCLinkCodecAsAction(mapCodecBusID) )
                    {
                        foundEndChainKey = true;
                        existingEventsNames.Add(evt.Name);
                    }
                }

                // One device without its event makes the flag false for the whole chain.
                allDevicesHaveEvents &= foundBeginningChainKey;
                if ( i == devChain.Devices.Count-1 )
                {
                    allDevicesHaveEvents &= foundEndChainKey;
                }
            }

            return existingEventsNames;
        }

        private static void CleanupCLinkParameterChainEvents( DeviceChain devChain, string param, bool generateCommands )
        {
            List<string> cleanUpEventNames = new List<string>();
            string[] chainParam = new string[] { param };

            foreach (SerendipityEvent evt in devChain.Events)
            {
                // Cleanup matches on the parameter alone, whatever the codecs are, so every event
                // that links this parameter to itself is removed, not only the events of the
                // current ring.
                if (evt.SourceParameterMatchesActionMapParameter(chainParam))
                {
                    cleanUpEventNames.Add(evt.Name);
                }
            }

            // Names are gathered first and removed afterwards, so devChain.Events is not changed
            // while the foreach above is enumerating it.
            foreach (string evtName in cleanUpEventNames)
            {
                // With generateCommands the removal goes to the devices through the chain; without
                // it, only the local event list changes.
                if ( generateCommands )
                {
                    devChain.SendRemoveEvent(evtName);
                }
                else
                {
                    devChain.Events.RemoveEvent(evtName);
                }
            }
        }

        public static bool IsCLinkParameterChainEvent( SerendipityEvent evt )
        {
            // True for a link of either mute or volume.
            return (evt.SourceParameterMatchesActionMapParameter(CLinkChainParams));
        }

        #endregion // Static Methods

        #region Statics

        /// <summary>
        /// Generated names are these labels followed by the ring positions, for example
        /// "&lt;label&gt; 1 To 2".
        /// </summary>
        private static readonly string EventLabelCLinkVolume = SystemEventNamePrefix + "CLink Volume Link";
        private static readonly string EventLabelCLinkMute = SystemEventNamePrefix + "CLink Mute Link";
        private static readonly string[] CLinkChainParams = new string[] { ParamCLinkMute, ParamCLinkVolume };

        #endregion // Statics
    }
}
