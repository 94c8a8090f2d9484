using System;

namespace Valbezo.Debug
{
    /// <summary>
    /// Builds the functor of a debug console command from its name. A functor has Initialize(args),
    /// Execute() and Dispose().
    /// </summary>
    public class CommandFunctorFactory
    {
        private static CommandFunctorFactory _instance = null;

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

        public object Create(string commandName)
        {
            throw new NotImplementedException();
        }
    }
}
