using System;
using System.Windows.Forms;

/// <summary>
/// Класс поля ввода даты
/// </summary>
public class DateFilter2 : FilterBase
{
	/// <summary>
	/// Поле ввода даты
	/// </summary>
	private DateTimePicker picker = new DateTimePicker();
	
	/// <summary>
	/// Событие происходит при изменении значения
	/// </summary>
	public event EventHandler FilterChanged;
	
	/// <summary>
	/// Событие происходит при отпускании клавиши
	/// </summary>
	public event KeyEventHandler KeyUp;
	
	/// <summary>
	/// Признак готовности поля
	/// </summary>
	public bool FilterIsReady
	{
		get
		{
			return true;
		}
	}
    
    /// <summary>
	/// Название
	/// </summary>
	public string Name {
		get {
			return "Date";
		}
	}
	
	/// <summary>
	/// Совет
	/// </summary>
	public string Hint {
		get {
			return "Type in filter";
		}
	}
	
	/// <summary>
	/// Шаблон
	/// </summary>
	public string Pattern
	{
		get
		{
			// Stored as the DateTime.ToBinary number, which keeps the Kind along with the ticks,
			// so the round trip restores the same value and kind.
			return picker.Value.ToBinary().ToString();
		}
		set
		{
			// long.Parse throws on empty or non-numeric text, and the picker throws if the
			// restored date lies outside its MinDate..MaxDate range.
			picker.Value = DateTime.FromBinary(long.Parse(value));
		}
	}
	
	/// <summary>
	/// Элемент управления
	/// </summary>
	public Control Control
	{
		get
		{
			return picker;
		}
	}
	
	/// <summary>
	/// Конструктор
	/// </summary>
	public DateFilter2()
	{
        // Spin buttons with a custom format let the user step the time part too, not only the
        // date.
        picker.ShowUpDown = true;
		picker.Format = DateTimePickerFormat.Custom;
		picker.CustomFormat = "yyyy-MM-dd HH:mm:ss";
		picker.ValueChanged += new EventHandler(OnValueChanged);
		picker.KeyUp += new KeyEventHandler(OnKeyUp);
	}
    
    /// <summary>
    /// Обработчик изменения значения
    /// </summary>
    private void OnValueChanged(object sender, EventArgs e)
    {
        if (FilterChanged != null) {
            // Subscribers receive this filter as sender and null rather than EventArgs.Empty.
            FilterChanged(this, null);
        }
    }
    
    /// <summary>
    /// Обработчик нажатия клавиши
    /// </summary>
    private void OnKeyUp(object sender, KeyEventArgs e)
    {
        if (KeyUp != null) {
            // The picker's original sender is passed through, not this filter.
            KeyUp(sender, e);
        }
    }
}
