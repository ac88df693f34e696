using System;

namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    /// <summary>
    /// Пользователи устройства.
    /// </summary>
    [Flags]
    public enum UsersEnum
    {
        /// <summary>
        /// Оператор.
        /// </summary>
        Operator = 1,

        /// <summary>
        /// Служба поддержки.
        /// </summary>
        Service = 2,

        /// <summary>
        /// Разработчик.
        /// </summary>
        Developer = 4,

        /// <summary>
        /// Авторизированный оператор.
        /// </summary>
        AuthorizedOperator = 8
    }
}
