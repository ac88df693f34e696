/*
 * Links one user to one diagnostic message. Its Visibility flag says whether that user is shown
 * that message, and the rows are collected on EventDiagMessageEntity.EventDiagPermissions.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("EventDiagPermissions")]
    public class EventDiagPermissionEntity : Entity
    {
        public int UserId { get; set; }

        public UserEntity User { get; set; }

        // Диагностическое сообщение для которого устанавливается доступ
        public int EventDiagMessageId { get; set; }

        public EventDiagMessageEntity EventDiagMessage { get; set; }

        public bool Visibility { get; set; }
    }
}
