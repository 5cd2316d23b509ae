/*
 * Declares a read-only string of additional information that implementers supply.
 */
namespace Alnotor
{

	public interface IAdvancedInfoLogProvider
	{
		string CurrentAdditionalInfo { get; }
	}
}
