namespace GeneralLib
{
    /// <summary>
    /// Lets any value be converted in place, as value.Convert().ToInt.
    /// </summary>
    public static class ObjectExtension
    {
        public static ConvertOper Convert(this object value)
        {
            return ConvertOper.Convert(value);
        }
    }
}
