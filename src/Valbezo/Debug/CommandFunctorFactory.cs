using System;
using System.Reflection;
using UnityEngine;

namespace Valbezo.Debug
{
    /// <summary>
    /// Builds the functor of a debug console command from its name. A functor has Initialize(args),
    /// Execute() and Dispose().
    /// </summary>
    public class CommandFunctorFactory
    {
        private static CommandFunctorFactory _instance = null;

        // The object whose components hold the commands: public methods taking (object[] args).
        private GameObject _commandsHolder;

        public static CommandFunctorFactory Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CommandFunctorFactory();
                }
                return _instance;
            }
        }

        public void RegisterCommands(GameObject commandsHolder)
        {
            _commandsHolder = commandsHolder;
        }

        /// <summary>
        /// Null when no command component has a method of that name.
        /// </summary>
        public object Create(string commandName)
        {
            if (_commandsHolder == null)
            {
                return null;
            }
            foreach (MonoBehaviour commands in _commandsHolder.GetComponentsInChildren<MonoBehaviour>())
            {
                MethodInfo method = commands.GetType().GetMethod(commandName, new Type[] { typeof(object[]) });
                if (method != null)
                {
                    return new CommandFunctor(commands, method);
                }
            }
            return null;
        }
    }
}
