/*
 * Text settings for the second LCD page, plus a page-one line whose setter is assembly-internal.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class LCDpage2
{
	public string LCD_Page1Line1 { get; internal set; }

	public string LCD_Page2Counter { get; set; }

	public string LCD_Page2Line1 { get; set; }

	public string LCD_Page2Line2 { get; set; }
}
