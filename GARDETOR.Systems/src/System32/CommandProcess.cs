using System.Diagnostics;

namespace GARDETOR.Systems.System32
{
	public class CommandProcess
	{
		/// <summary>Starts program with the arguments and does not wait for it.</summary>
		public void Start(string program, string arguments)
		{
			Process.Start(program, arguments);
		}
	}
}
