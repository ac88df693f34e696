/*
 * Pairs an update outcome with the user-facing message for it. The constructor sets State, then
 * derives Message from it once. Both setters are private, so the two cannot drift apart after
 * construction.
 */
using Telecom.Flowmeter.Services.UpdateDataBaseMigration.Enums;

namespace Telecom.Flowmeter.Services.UpdateDataBaseMigration.Models
{
    /// <summary>
    /// Состояние обновления
    /// </summary>
    public class UpdateStateModel
    {
        private UpdateStateEnum _State;

        /// <summary>
        /// Сообщение о успешном выполнении обновления
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Состояния обновления
        /// </summary>
        public UpdateStateEnum State
        {
            get => _State;
            private set => _State = value;
        }

        /// <summary>
        /// Internal, so only code in this assembly can create instances.
        /// </summary>
        internal UpdateStateModel(UpdateStateEnum updateState)
        {
            State = updateState;
            switch (State)
            {
                case UpdateStateEnum.NoUpdate:
                    Message = "Обновление не найдено.";
                    break;
                case UpdateStateEnum.UpdateCreated:
                    Message = $"Обновление было загруженно успешно, перезапустите приложение.";
                    break;
                case UpdateStateEnum.UpdateDateBase:
                    Message = $"База данных успешно обновлена.";
                    break;
                // Any state not listed above, including a value outside the enum's named members,
                // gets the generic failure message asking for a restart.
                default:
                    Message = $"Ошибка при обновлении. Перезапустите приложение и повторите операцию повторно.";
                    break;
            }
        }
    }
}
