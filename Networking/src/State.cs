/*
 * Outcome that RequestResult records; Complete also covers completions that carry an error.
 */
namespace Networking
{
	public enum State
	{
		InProgress,
		Complete,
		Failed
	}
}
