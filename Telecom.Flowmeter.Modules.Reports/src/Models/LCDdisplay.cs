/*
 * Language, region and date-time format settings for the LCD, as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class LCDdisplay
{
	public string LCD_Language { get; set; }

	public string LCD_Region { get; set; }

	public string LCD_DateTimeFormat { get; set; }
}
