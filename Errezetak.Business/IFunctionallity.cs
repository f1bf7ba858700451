/*
 * A read-only extra-recipes flag, plus a call that turns it on.
 */
namespace Errezetak.Business
{
	public interface IFunctionallity
	{
		bool IncludedExtraRecipes { get; }
		void SetExtraRecipes();
	}
}
