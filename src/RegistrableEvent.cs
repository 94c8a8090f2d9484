using System;

/// <summary>
/// An event object: listeners Register and Unregister a handler, the owner raises Handlers.
/// </summary>
public class RegistrableEvent<THandler> where THandler : class
{
	private Delegate _handlers;

	public void Register(THandler handler)
	{
		_handlers = Delegate.Combine(_handlers, handler as Delegate);
	}

	public void Unregister(THandler handler)
	{
		_handlers = Delegate.Remove(_handlers, handler as Delegate);
	}

	/// <summary>
	/// Null while nothing is registered.
	/// </summary>
	public THandler Handlers
	{
		get
		{
			return _handlers as THandler;
		}
	}
}
