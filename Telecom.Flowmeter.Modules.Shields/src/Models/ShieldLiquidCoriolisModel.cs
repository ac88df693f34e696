/*
 * Placeholder model: no fields, and its constructor does nothing.
 */
namespace Telecom.Flowmeter.Modules.Shields.Models
{
    class ShieldLiquidCoriolisModel
  {
    public ShieldLiquidCoriolisModel()
    {
    }
  }
}
