/*
 * Defines the debugger command objects: each concrete class reports a fixed CommandType from its
 * Command property, so a consumer can switch on that value instead of testing the object's type.
 */
namespace _8052Sim
{
	public interface CommandInterface
	{
		/// <summary>
		/// Typed through CommandBase's nested enum, so any implementation returns one of its six
		/// values: Run, Break, Restart, StepInto, StepOver or StepOut.
		/// </summary>
		CommandBase.CommandType Command {get;}
	}

	abstract public class CommandBase : CommandInterface
	{
		public enum CommandType {Run, Break, Restart, StepInto, StepOver, StepOut};
		
		abstract public CommandType Command {get;}
	}

	public class CommandBreak : CommandBase
	{
		override public CommandBase.CommandType Command {get {return CommandBase.CommandType.Break;}}
	}
	
	public class CommandRestart : CommandBase
	{
		override public CommandBase.CommandType Command {get {return CommandBase.CommandType.Restart;}}
	}
	
	public class CommandRun : CommandBase
	{
		override public CommandBase.CommandType Command {get {return CommandBase.CommandType.Run;}}
	}
	
	public class CommandStepInto : CommandBase
	{
		override public CommandBase.CommandType Command {get {return CommandBase.CommandType.StepInto;}}
	}
	
	public class CommandStepOut : CommandBase
	{
		override public CommandBase.CommandType Command {get {return CommandBase.CommandType.StepOut;}}
	}
	
	public class CommandStepOver : CommandBase
	{
		override public CommandBase.CommandType Command {get {return CommandBase.CommandType.StepOver;}}
	}
}
