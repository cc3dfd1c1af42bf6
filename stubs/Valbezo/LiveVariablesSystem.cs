// Stand-in for the live-variables server's client: holds the last set of variables the server sent.
using System;
using System.Collections.Generic;

namespace Valbezo
{
    public class LiveVariablesSystem
    {
        private static LiveVariablesSystem _instance = null;
        public static LiveVariablesSystem Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LiveVariablesSystem();
                }
                return _instance;
            }
        }

        public event Action OnLiveVariablesUpdated;

        public LiveVariables LiveVariables { get; private set; } = new LiveVariables(new Dictionary<string, string>());

        /// <summary>
        /// Takes the server's answer, a new set of variables, and tells the listeners.
        /// </summary>
        public void UpdateLiveVariables(Dictionary<string, string> variables)
        {
            LiveVariables = new LiveVariables(variables);
            if (OnLiveVariablesUpdated != null)
            {
                OnLiveVariablesUpdated();
            }
        }
    }

    public class LiveVariables
    {
        private Dictionary<string, string> _variables;

        public LiveVariables(Dictionary<string, string> variables)
        {
            _variables = variables;
        }

        public bool IsVariableExist(string name)
        {
            return _variables.ContainsKey(name);
        }

        public string GetVariable(string name)
        {
            return _variables[name];
        }
    }
}
