/*
 * Walks an IMClientGroup array in order, following the IEnumerator rules: it starts before the
 * first element, MoveNext advances, Current reads and Reset rewinds.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections.Generic;


using Microsoft.Lync.Model;
using FenriTra;

namespace OutlookPresenceGw
{
    // A simple enumerator over IMClientGroup objects
    [ComVisible(true)]
    public class ImClientEnum : IEnumerator
    {
        public IMClientGroup[] _people;

        // Enumerators are positioned before the first element until the first MoveNext() call.
        int position = -1;

        public ImClientEnum(IMClientGroup[] list)
        {
            _people = list;
        }

        public bool MoveNext()
        {
            // Keeps incrementing past the end, so each further call also returns false.
            position++;
            return (position < _people.Length);
        }

        public void Reset()
        {
            position = -1;
        }

        object IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        public IMClientGroup Current
        {
            get
            {
                try
                {
                    // Before the first MoveNext, or after the end, the index is -1 or Length; the
                    // resulting IndexOutOfRangeException is turned into InvalidOperationException,
                    // as IEnumerator requires.
                    return _people[position];
                }
                catch (System.IndexOutOfRangeException)
                {
                    throw new InvalidOperationException();
                }
            }
        }
    }
}
