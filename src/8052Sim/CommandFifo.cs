/*
 * Queues debugger commands first in, first out: each public method appends a new command object,
 * and GetNextCommand removes the oldest one or returns null when the queue is empty. Pushing and
 * taking share one spin lock on syncRoot.
 */
using System.Threading;
using System.Collections;

namespace _8052Sim
{
	public class CommandFifo
	{
		private static ArrayList commandFifo = new ArrayList();

		private static int syncRoot = 0;
		
		public static void StepInto()
		{
			Push( new CommandStepInto());
		}
		
		public static void StepOver()
		{
			Push( new CommandStepOver());
		}
		
		public static void StepOut()
		{
			Push( new CommandStepOut());
		}
		
		public static void Run()
		{
			Push( new CommandRun());
		}
		
		public static void Restart()
		{
			Push( new CommandRestart());
		}
		
		public static void Break()
		{
			Push( new CommandBreak());
		}
		
		private static void Push( CommandInterface i)
		{
			Lock();
			commandFifo.Add(i);
			Unlock();
		}
		
		public static CommandInterface GetNextCommand()
		{
			Lock();

			CommandInterface c = null;
			if( commandFifo.Count != 0)
			{
				c = (CommandInterface)commandFifo[0];
				commandFifo.RemoveAt(0);
			}
			
			Unlock();

			return c;			
		}

		private static void Lock()
		{
			// Increment returns 1 only for the single caller that found the counter at zero; any
			// other caller undoes its increment, sleeps 100 ms and tries again.
			while( Interlocked.Increment( ref syncRoot) != 1)
			{
				Interlocked.Decrement( ref syncRoot);
				Thread.Sleep(100);
			}
		}


		private static void Unlock()
		{
			Interlocked.Decrement( ref syncRoot);
		}
	}
	
}
