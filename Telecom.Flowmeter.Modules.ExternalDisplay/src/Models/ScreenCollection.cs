/*
 * Keeps an observable list of screens whose Number property, not list position, gives a one-based
 * display order. Inserting appends the next number, removing closes the gap, and MoveUp and
 * MoveDown swap numbers with a neighbour. Clone deep-copies the items in Number order.
 */
using System;
using Telecom.Flowmeter.Common.Extensions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.Models
{
    internal sealed class ScreenCollection : ObservableCollection<ScreenModel>, ICloneable
    {
        public ScreenCollection()
            : base()
        {

        }
        
        public ScreenCollection(IEnumerable<ScreenModel> collection)
            : base()
        {
            // Items are added through Items directly, which skips InsertItem, so incoming numbers
            // are kept and no collection-change events fire.
            if (collection == null)
                throw new ArgumentNullException(nameof(collection));
            this.CopyFrom(collection);
        }

        private void CopyFrom(IEnumerable<ScreenModel> collection)
        {
            var items = this.Items;
            if (collection != null && items != null)
            {
                using (var enumerator = collection.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        items.Add(enumerator.Current);
                    }
                }
            }
        }

        protected override void RemoveItem(int index)
        {
            var removedItem = this.Items[index];
            
            var deletedNumber = removedItem.Number;

            base.RemoveItem(index);

            // For example, with numbers 1, 2, 3, 4, removing number 2 turns 3 and 4 into 2 and 3.
            this.Items.Where(e => e.Number > deletedNumber).ForEach(e => e.Number--);
        }

        protected override void InsertItem(int index, ScreenModel item)
        {
            // The item's own number is overwritten whatever the index. With numbers 1, 2, 3, a new
            // item gets 4, and an item added to an empty list gets 1.
            var nextNumber = 1;
            if (this.Items.Count != 0)
                nextNumber = this.Items.Max(e => e.Number) + 1;

            item.Number = nextNumber;
            base.InsertItem(index, item);
        }

        public void MoveUp(ScreenModel item)
        {
            // Number 1 is already first. Otherwise item 3, for example, swaps numbers with item 2.
            if (item.Number < 2)
                return;

            // First throws if no item has the number just below, so this depends on the numbers
            // being contiguous.
            var prevItem = this.Items.First(e => e.Number == item.Number - 1);

            prevItem.Number++;
            item.Number--;
        }

        public void MoveDown(ScreenModel item)
        {
            // The last number is taken to equal Count, which holds while the numbers run from 1 to
            // Count.
            if (item.Number == this.Items.Count)
                return;

            var nextItem = this.Items.First(e => e.Number == item.Number + 1);

            nextItem.Number--;
            item.Number++;
        }

        #region ICloneable
        public object Clone()
        {
			var cloneScreens = new ScreenCollection();
            // Each Add goes through InsertItem, so the clones get numbers 1 to n in the source's
            // Number order, and any gaps close up.
            this.Items.OrderBy(e => e.Number).ForEach(e => 
            {
                cloneScreens.Add((ScreenModel)e.Clone());
            });
            return cloneScreens;
        }
        #endregion ICloneable
    }
}
