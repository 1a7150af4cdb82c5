/*
 * Base for objects that raise PropertyChanged, either from a lambda naming the property or from
 * the calling member's name. Every raise is followed by the virtual OnNotifyPropertyChanged hook.
 * RemoveAllEventHandlers detaches all subscribers at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ALNEVIO.JaldaVia.Framework.Model
{
    public abstract class PropertyChangedBase : INotifyPropertyChanged
    {
        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Throws on a null expression even when there are no subscribers; the name is worked out
        /// only when someone is listening.
        /// </summary>
        protected void NotifyPropertyChanged(Expression<Func<object>> propertyExpression)
        {
            if (propertyExpression == null)
                throw (new ArgumentNullException("propertyExpression"));

            if (PropertyChanged != null)
            {
                string propName = GetPropertyName(propertyExpression);
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
                OnNotifyPropertyChanged();
            }
        }

        /// <summary>
        /// A null or empty name raises nothing, so this method never sends the "all properties
        /// changed" notification.
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName]string propertyName = null)
        {
            if (PropertyChanged != null && !string.IsNullOrEmpty(propertyName))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                OnNotifyPropertyChanged();
            }
        }

        protected virtual void OnNotifyPropertyChanged()
        {
        }

        /// <summary>
        /// For a value-type property, as in () =&gt; ClearSelection, boxing to object wraps the
        /// member in a Convert node that must be unwrapped; any body that is not member access
        /// fails the cast.
        /// </summary>
        private string GetPropertyName(Expression<Func<object>> propertyExpression)
        {
            var unaryExpression = propertyExpression.Body as UnaryExpression;
            var memberExpression = unaryExpression == null
                                       ? (MemberExpression) propertyExpression.Body
                                       : (MemberExpression) unaryExpression.Operand;
            return memberExpression.Member.Name;
        }

        protected void RemoveAllEventHandlers()
        {
            if (PropertyChanged != null)
            {
                // Copies the invocation list first, so unsubscribing inside the loop does not
                // change the list being iterated.
                var eventListeners = new List<Delegate>(PropertyChanged.GetInvocationList());
                foreach (PropertyChangedEventHandler handler in eventListeners)
                {
                    try
                    {
                        PropertyChanged -= handler;
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
