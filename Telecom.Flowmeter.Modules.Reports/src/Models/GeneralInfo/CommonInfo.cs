/*
 * Bindable table row of six text columns whose Height grows to fit wrapped text. Each column
 * setter stores its text, then measures it with WPF FormattedText at size 14 in the
 * FontFamilyDefault resource and picks 26 for one line or 52 for two. Height only grows along this
 * path, so a row stays tall after its text gets shorter. A failed measurement counts as zero
 * width, and a failure elsewhere in the height step leaves the height unchanged.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Prism.Mvvm;

namespace Telecom.Flowmeter.Modules.Reports.Models.GeneralInfo;

internal class CommonInfo : BindableBase
{
	private int _Color;
	private double _Height;
	private double _Width;

	private string _Column1;

	private string _Column2;

	private string _Column3;

	private string _Column4;

	private string _Column5;

	private string _Column6;

	/// <summary>
	/// Defaults are Color 1, Height 26 and Width 200, the width every column is measured against.
	/// </summary>
	public CommonInfo()
	{
		_Color = 1;
		_Height = 26;
		_Width = 200;
	}

	public int Color
	{
		get => _Color;
		set => SetProperty(ref _Color, value);
	}

	public double Height
	{
		get => _Height;
		set => SetProperty(ref _Height, value);
	}

	public double Width
	{
		get => _Width;
		set => SetProperty(ref _Width, value);
	}

	public string Column1
	{
		get => _Column1;
		set
		{
			SetProperty(ref _Column1, value);
			// SetHeight writes the backing field directly, so height changes here and in the other
			// column setters raise no PropertyChanged for Height.
			SetHeight(ref _Height, value);
		}
	}

	public string Column2
	{
		get => _Column2;
		set
		{
			SetProperty(ref _Column2, value);
			SetHeight(ref _Height, value);
		}
	}

	public string Column3
	{
		get => _Column3;
		set
		{
			SetProperty(ref _Column3, value);
			SetHeight(ref _Height, value);
		}
	}

	public string Column4
	{
		get => _Column4;
		set
		{
			SetProperty(ref _Column4, value);
			SetHeight(ref _Height, value);
		}
	}

	public string Column5
	{
		get => _Column5;
		set
		{
			SetProperty(ref _Column5, value);
			SetHeight(ref _Height, value);
		}
	}

	public string Column6
	{
		get => _Column6;
		set
		{
			SetProperty(ref _Column6, value);
			SetHeight(ref _Height, value);
		}
	}

	private void SetHeight(ref double Height, string Value)
	{
		try
		{
			var LastWordWidth = 0.0;
			var TextWidth = GetTextWidth(Value);
			var Words = Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (Words.Length > 1)
			{
				var LastWord = Words[Words.Length - 1];
				LastWordWidth = GetTextWidth(LastWord);
			}

			var NewHeigh = 26.0;

			// The last word's width is taken off the space first: with Width 200, text 180 wide
			// ending in a 30-wide word gives 180 > 170, so 52.
			if (TextWidth > Width - LastWordWidth)
			{
				NewHeigh = 52;
			}

			if (NewHeigh > Height)
			{
				Height = NewHeigh;
			}
		}
		catch (Exception ex)
		{
			var d = ex.Message;
		}
	}

	/// <summary>
	/// Uses the main window's DPI, so it returns 0 when there is no application, main window or
	/// font resource.
	/// </summary>
	public double GetTextWidth(string text)
	{
		try
		{
			var typeface = new Typeface(
				(System.Windows.Media.FontFamily)Application.Current.Resources["FontFamilyDefault"],
				FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

			var formattedText = new FormattedText(
				text,
				CultureInfo.CurrentCulture,
				FlowDirection.LeftToRight,
				typeface,
				14,
				Brushes.Black,
				VisualTreeHelper.GetDpi(Application.Current.MainWindow).PixelsPerDip);

			return formattedText.Width;
		}
		catch
		{
			return 0.0;
		}
	}
}
