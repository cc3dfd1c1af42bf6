using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The debug console: a typed command line such as "SetProgression 3 2" is sent, as a method name and an array of
/// its arguments, to the components of this GameObject.
/// </summary>
public class DebugConsole : MonoBehaviour
{
    public void ExecuteCommand(string commandLine)
    {
        string[] words = commandLine.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length > 0)
        {
            gameObject.SendMessage(words[0], words.Skip(1).Cast<object>().ToArray());
        }
    }
}
