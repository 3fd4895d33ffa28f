// Stand-in for the Unity engine: Addressables handle the localization package loads through, AsyncOperationHandle, always complete (see README).
using System;
using System.Collections;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public partial struct AsyncOperationHandle<TObject> : IEnumerator
    {
        private readonly TObject m_Result;

        internal AsyncOperationHandle(TObject result)
        {
            m_Result = result;
        }

        public bool IsDone
        {
            get { return true; }
        }

        public TObject Result
        {
            get { return m_Result; }
        }

        // The operation is already complete, so a new handler runs at once.
        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add { value(this); }
            remove { }
        }

        object IEnumerator.Current
        {
            get { return null; }
        }

        bool IEnumerator.MoveNext()
        {
            return !IsDone;
        }

        void IEnumerator.Reset()
        {
        }
    }
}
