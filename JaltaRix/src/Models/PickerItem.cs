namespace JaltaRix.Models
{
    /// <summary>
    /// A picker option: the value it stands for and the text shown for it (the picker binds
    /// ItemDisplayBinding to Display).
    /// </summary>
    public class PickerItem<TValue, TDisplay>
    {
        public TValue Value { get; set; }
        public TDisplay Display { get; set; }

        public override string ToString()
        {
            return Display?.ToString() ?? string.Empty;
        }
    }
}
