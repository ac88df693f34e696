using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.ManagerExtension;

/// <summary>
/// Представляет обработчик расширенного события.
/// </summary>
/// <typeparam name="TModel">Тип сообщения события.</typeparam>
/// <param name="sender">Модель для события.</param>
/// <param name="e">Тип события.</param>
public delegate void AdvEventHandler<TModel>(TModel sender, EventTypeEnum e) where TModel : BaseModel;
