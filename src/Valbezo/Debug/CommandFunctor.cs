/*
 * Binds a command method found by reflection to the component that owns it. Initialize stores the
 * arguments and Execute invokes the method with them.
 */
using System.Reflection;
using UnityEngine;

namespace Valbezo.Debug
{
    /// <summary>
    /// Runs one console command: Initialize takes its arguments, Execute calls it with them.
    /// </summary>
    public class CommandFunctor
    {
        private MonoBehaviour _commands;
        private MethodInfo _method;
        private object[] _args = new object[0];

        public CommandFunctor(MonoBehaviour commands, MethodInfo method)
        {
            _commands = commands;
            _method = method;
        }

        public void Initialize(params object[] args)
        {
            _args = args;
        }

        public void Execute()
        {
            // The arguments are wrapped in one array so they bind to the method's single object[]
            // parameter instead of being spread out.
            _method.Invoke(_commands, new object[] { _args });
        }

        public void Dispose()
        {
            _commands = null;
            _args = null;
        }
    }
}
