namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls
{
  using System.Drawing;
  using Infragistics.Win;

  internal static class ValueListExtensions
  {
    /*
     * Add an item with a custom text color
     */
    internal static ValueListItem AddItem(this ValueList vli, object data, string displayText, Color foreColor)
    {
      ValueListItem item = vli.ValueListItems.Add(data, displayText);
      item.Appearance.ForeColor = foreColor;

      return item;
    }

    /*
     * Add an item with a text color red
     */
    internal static ValueListItem AddItemWithRedColor(this ValueList vli, object data, string displayText)
    {
      return AddItem(vli, data, displayText, Color.Red);
    }
  }
}
