namespace System.Windows.Data
{
    /// <summary>
    /// Converts true/false to 1 and 0 (boolean values) to opacity values on the UI.
    /// </summary>
    public class BooleanToOpacityConverter : RevertibleBooleanToAnythingConverter
    {
        protected override object DirectValue
        {
            get { return 1; }
        }

        protected override object OppositeValue
        {
            get { return 0; }
        }

        protected override bool IsDirectValue(object value)
        {
            // Only exactly 1 converts back to true; any other opacity, e.g. 0.5, becomes false.
            return System.Convert.ToDouble(value) == 1;
        }
    }
}
