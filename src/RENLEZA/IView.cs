/*
 * Contract that lets callers check whether a view has finished initializing.
 */
namespace RENLEZA
{
	public interface IView
	{
		bool HasInitialized { get; }
	}
}
