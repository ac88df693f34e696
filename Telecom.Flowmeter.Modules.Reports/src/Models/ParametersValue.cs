/*
 * Bindable, editable parameter value that recomputes IsError each time the value is assigned.
 */
using System.Text;
using System.Windows;
using Prism.Mvvm;

namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class ParametersValue : BindableBase
{
	private string _ValueParameter;
	private bool _IsError;
	private bool _IsDigite;

	private int _MaxLength;

	public string NameParameter { get; set; }

	public string ValueParameter
	{
		get => _ValueParameter;
		set
		{
			SetProperty(ref _ValueParameter, value);
			// Validation runs after the store and reads the current IsDigite and MaxLength, so set
			// those first; changing them later does not revalidate.
			Validation(ref _ValueParameter, value);
		}
	}

	public bool IsReadOnly { get; set; }

	public int MaxLength
	{
		get => _MaxLength;
		set => SetProperty(ref _MaxLength, value);
	}

	public bool IsError
	{
		get => _IsError;
		set => SetProperty(ref _IsError, value);
	}

	public Visibility IsVisible { get; set; }

	public bool IsDigite
	{
		get => _IsDigite;
		set => SetProperty(ref _IsDigite, value);
	}

	public ParametersValue()
	{
		IsReadOnly = false;
		IsDigite = false;
		IsError = false;
		IsVisible = Visibility.Visible;
	}

	private void Validation(ref string _ValueParameter, string value)
	{
		if (IsDigite)
		{
			// In digit mode only empty or uint-parsable text is accepted: "42" and "" pass, and
			// "-1" fails.
			IsError = !(uint.TryParse(value, out _) || value.Length == 0);
		}
		else
		{
			// Otherwise the byte count in Encoding.Default is compared with MaxLength: with a
			// limit of 4, "abcde" is an error.
			IsError = Encoding.Default.GetBytes(value).Length > _MaxLength;
		}
	}
}
