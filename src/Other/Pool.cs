#region File Description
//-----------------------------------------------------------------------------
// Pool of reusable objects: the valid ones come first, the others wait for reuse
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Collections.Generic;
#endregion

namespace Every_Other_Shooter
{
    /// <summary>
    /// Items [0, validCount) are in use and the rest are spares. The list only grows.
    /// </summary>
    public class Pool<T> where T : class, new()
    {
        private readonly List<T> items;
        private readonly Predicate<T> validate;
        private int validCount;

        public int ValidCount
        {
            get { return validCount; }
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        public Pool(int initialSize, Predicate<T> validate)
        {
            items = new List<T>(initialSize);
            for (int i = 0; i < initialSize; i++)
            {
                items.Add(new T());
            }
            this.validate = validate;
        }

        // hands out an item that is not in use, making a new one when all are
        public T New()
        {
            if (validCount == items.Count)
            {
                items.Add(new T());
            }

            // Reused items keep their old state, so the caller must reinitialise what New returns.
            return items[validCount++];
        }

        // moves the items that are no longer valid behind the valid ones
        public void CleanUp()
        {
            // An invalid item is swapped with the last valid one and i is rechecked, because the
            // swapped-in item has not been validated yet. The order of valid items is not kept.
            for (int i = 0; i < validCount; i++)
            {
                if (!validate(items[i]))
                {
                    T item = items[i];
                    validCount--;
                    items[i] = items[validCount];
                    items[validCount] = item;
                    i--;
                }
            }
        }
    }
}
