/*
 * Task lifecycle states; a default-initialized value reads as Init.
 */
namespace CielaSpike
{
	public enum TaskState
	{
		Init,
		Running,
		Done,
		Cancelled,
		Error
	}
}
