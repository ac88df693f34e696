/*
 * Exposes a settable flag saying whether the wrapped value is valid.
 */
namespace Telecom.Flowmeter.Common.Models
{
    public interface IWrapperValidate
    {
        bool IsValid { get; set; }
    }
}
