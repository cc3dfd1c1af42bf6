using System;
using System.Collections.Generic;
using UnityEngine;

namespace Valbezo
{
    /// <summary>
    /// A set number of copies of a prefab, made once and handed out and back instead of being created and destroyed.
    /// </summary>
    [Serializable]
    public class Pool
    {
        [SerializeField]
        private GameObject _prefab = null;
        [SerializeField]
        private int _count = 0;

        private Stack<GameObject> _freeInstances = new Stack<GameObject>();
        private Action<GameObject> _onGet;
        private Action<GameObject> _onDispose;

        public static void DeactivateBasicFunction(GameObject instance)
        {
            instance.SetActive(false);
        }

        public static void ActivateBasicFunction(GameObject instance)
        {
            instance.SetActive(true);
        }

        /// <summary>
        /// Makes the copies under parent, each passed to onCreate; onGet and onDispose run as a copy is handed out
        /// and back.
        /// </summary>
        public void Start(GameObject parent, Action<GameObject> onCreate, Action<GameObject> onGet, Action<GameObject> onDispose)
        {
            _onGet = onGet;
            _onDispose = onDispose;
            for (int i = 0; i < _count; i++)
            {
                GameObject instance = UnityEngine.Object.Instantiate(_prefab);
                instance.transform.parent = parent.transform;
                onCreate(instance);
                _freeInstances.Push(instance);
            }
        }

        /// <summary>
        /// Null when every copy is handed out.
        /// </summary>
        public GameObject GetInstance()
        {
            if (_freeInstances.Count == 0)
            {
                return null;
            }
            GameObject instance = _freeInstances.Pop();
            _onGet(instance);
            return instance;
        }

        public void DisposeInstance(GameObject instance)
        {
            _onDispose(instance);
            _freeInstances.Push(instance);
        }
    }
}
