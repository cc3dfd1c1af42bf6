using UnityEngine;
using System.Collections.Generic;

namespace Valbezo
{
 public class ValbezoWebService
    {
        private const string BUILDCONFIG_DELAYRETRY = "valbezo.webservices.delayretry";

        private List<IWebRequest> _pendingRequest = new List<IWebRequest>();

        private float _delayBetweenRetry = 10.0f;
        private float _delayTimer = -1;
        private ValbezoWebService()
        {
            if (Application.isPlaying)
            {
                GameObject updater = new GameObject("ValbezoWebService");
                updater.AddComponent<ValbezoWebServiceUpdater>();
                GameObject.DontDestroyOnLoad(updater);
            }
            _delayBetweenRetry = BuildConfigVariables.Instance.GetVariableAsFloat(BUILDCONFIG_DELAYRETRY, _delayBetweenRetry);
        }

        private static ValbezoWebService _instance = null;
        public static ValbezoWebService Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ValbezoWebService();
                }
                return _instance;
            }
        }

        public void ExecuteRequest(IWebRequest requestToExecute)
        {
            requestToExecute.Execute(MakeRequestPending);
        }

        private void MakeRequestPending(IWebRequest request)
        {
            _pendingRequest.Add(request);
            _delayTimer = 0;
        }


        public void Update()
        {
            if(_delayTimer != -1)
            {
                float delta = Time.deltaTime;
#if UNITY_EDITOR
                delta = 2 * delta;
#endif
                _delayTimer += delta;

                if(_delayTimer > _delayBetweenRetry)
                {
                    ExecutePendingRequest();
                    _delayTimer = -1;
                }
            }
        }

        private void ExecutePendingRequest()
        {
            foreach(var r in _pendingRequest)
            {
                r.Execute(MakeRequestPending);
            }
            _pendingRequest.Clear();
        }


        public void RemovePendingRequestOfType<T>() where T : IWebRequest
        {
            _pendingRequest.RemoveAll(
            delegate(IWebRequest x)
            {
                return x is T;
            });
        }
    }
}
