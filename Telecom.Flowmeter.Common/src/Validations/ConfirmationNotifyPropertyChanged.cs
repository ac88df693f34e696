using System;
using System.Linq.Expressions;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;

namespace Telecom.Flowmeter.Common.Validations
{
    /// <summary>
    /// Interaction-request payload with change notification: the dialog's title and content, and
    /// whether the user confirmed it.
    /// </summary>
    public class ConfirmationNotifyPropertyChanged : BindableBase, IConfirmation
    {
        private string _Title;
        private object _Content;
        private bool _Confirmed;

        public string Title
        {
            get => _Title;
            set => SetProperty(ref _Title, value);
        }

        public object Content
        {
            get => _Content;
            set => SetProperty(ref _Content, value);
        }

        public bool Confirmed
        {
            get => _Confirmed;
            set => SetProperty(ref _Confirmed, value);
        }

        /// <summary>
        /// Raises PropertyChanged for the property the expression names, e.g. () => Users.
        /// </summary>
        protected void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            RaisePropertyChanged(((MemberExpression)propertyExpression.Body).Member.Name);
        }
    }
}
