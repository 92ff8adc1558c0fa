/*
 * An event action that emits a "map" command built by the mapped parameter. Copying it also copies
 * that parameter, and two actions match when their generated commands are equal.
 */
namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// Sets another parameter to the source's new value.
    /// </summary>
    public class MapParameterEventAction : IEventAction
    {
        private IParameterEventSourceOrMapping mappedParameter;

        public MapParameterEventAction(IParameterEventSourceOrMapping mappedParameter)
        {
            this.mappedParameter = mappedParameter;
        }

        public IParameterEventSourceOrMapping MappedParameter
        {
            get { return mappedParameter; }
        }

        public string DisplayString
        {
            get { return string.Format("Map to {0} {1}", mappedParameter.DisplayName, mappedParameter.DisplayParameter); }
        }

        public string GenerateCommand(SerendipityEvent evt)
        {
            return "map " + mappedParameter.GenerateMapCommand();
        }

        public IEventAction Copy()
        {
            return new MapParameterEventAction((IParameterEventSourceOrMapping)mappedParameter.Copy());
        }

        public bool Matches(IEventAction other)
        {
            // Both commands are generated with a null event, which GenerateCommand here does not
            // read.
            return other != null && other.GenerateCommand(null) == GenerateCommand(null);
        }
    }
}
