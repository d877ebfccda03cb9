/*
 * Raises a BindingList's AddingNew and ListChanged notifications on the synchronization context
 * captured when the list is constructed. Bound controls therefore get updates on that context even
 * when the list is changed from another thread.
 */
using System.Threading;
using System.ComponentModel;

namespace Utility
{
    public class ThreadedBindingList<T> : BindingList<T>
    {
        // store the user interface context for the current thread
        SynchronizationContext ctx = SynchronizationContext.Current;
        
        protected override void OnAddingNew(System.ComponentModel.AddingNewEventArgs e)
        {
            if (ctx == null)
            {
                BaseAddingNew(e);
                return;
            }
            // Send blocks the caller until the handler has run on the captured context, so each
            // change and its notification stay in order; with no context the handler runs inline.
            ctx.Send((a) => BaseAddingNew(e), null);
        }

        private void BaseAddingNew(System.ComponentModel.AddingNewEventArgs e)
        {
            base.OnAddingNew(e);
        }


        protected override void OnListChanged(System.ComponentModel.ListChangedEventArgs e)
        {
            if (ctx == null)
            {
                BaseListChanged(e);
                return;
            }
            ctx.Send((a) => BaseListChanged(e), null);
        }

        private void BaseListChanged(System.ComponentModel.ListChangedEventArgs e)
        {
            base.OnListChanged(e);
        }
    }
}
