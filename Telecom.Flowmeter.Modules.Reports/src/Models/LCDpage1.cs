/*
 * Counter and two line settings for the first LCD page, as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class LCDpage1
{
	public string LCD_Page1Counter { get; set; }

	public string LCD_Page1Line1 { get; set; }

	public string LCD_Page1Line2 { get; set; }
}
