namespace Dratavia.BRABEVIO.Controls
{
    /// <summary>
    /// A combo box entry: the Caption shown and the Value it stands for.
    /// </summary>
    public class ComboItem<T>
    {
        public ComboItem(string caption, T value)
        {
            Caption = caption;
            Value = value;
        }

        public string Caption { get; }

        public T Value { get; }
    }
}
