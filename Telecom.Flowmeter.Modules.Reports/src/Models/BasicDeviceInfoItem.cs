/*
 * Bindable display row that pairs parameter, company info and additional info labels with their
 * values.
 */
using Prism.Mvvm;

namespace Telecom.Flowmeter.Modules.Reports.Models;

public class BasicDeviceInfoItem : BindableBase
{
    private string _Parameter;

    /// <summary>
    /// Only Parameter raises change notifications; the five plain properties won't refresh a bound
    /// view when changed later.
    /// </summary>
    public string Parameter
    {
        get => _Parameter;
        set => SetProperty(ref _Parameter, value);
    }

    public string ValueOfParameter { get; set; }

    public string CompanyInfo { get; set; }

    public string ValueOfCompanyInfo { get; set; }

    public string AddInfo { get; set; }

    public string ValueOfAddInfo { get; set; }
}
