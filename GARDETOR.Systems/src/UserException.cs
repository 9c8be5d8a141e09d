using System;

namespace GARDETOR.Systems
{
	/// <summary>An error to show the user as it is.</summary>
	[Serializable]
	public class UserException : Exception
	{
		public UserException(string message) : base(message)
		{
		}
	}
}
