/*
 * Terms screen contract: register an open-needed callback and a criteria-met callback, then show
 * the terms.
 */
using System;

namespace Valbezo
{
	public interface TermsCOPPADriver
	{
		void InitTerms(Action NeedToOpenFct, Action<bool> OnCriteriaMetFct);
		void ShowTerms();
	}
}
