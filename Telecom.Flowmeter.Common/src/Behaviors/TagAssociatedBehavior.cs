/*
 * Base for visibility behaviors. On attach it makes sure the element's Tag holds a TagObject,
 * replacing any other Tag value. It then registers the subclass's HasPermission keyed by the
 * concrete behavior type, which triggers an immediate evaluation.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace Telecom.Flowmeter.Common.Behaviors
{
    public abstract class TagAssociatedBehavior : Behavior<FrameworkElement>
    {
        protected abstract bool HasPermission();

        protected override void OnAttached()
        {
            base.OnAttached();

            TagObjectInit();
        }

        private void TagObjectInit()
        {
            if (!(AssociatedObject.Tag is TagObject tagObject))
            {
                tagObject = new TagObject(AssociatedObject);
                AssociatedObject.Tag = tagObject;
            }

            tagObject.AddHandler(GetType(), HasPermission);
        }
    }
}
