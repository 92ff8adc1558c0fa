namespace Dratavia.BRABEVIO.Data
{
    /// <summary>
    /// Makes attribute values from the boxed defaults of the command definitions.
    /// </summary>
    public static class AttributeValueUtility
    {
        public static IAttributeValue CreateAttributeValue(object val)
        {
            return new AttributeValue(val);
        }
    }
}
