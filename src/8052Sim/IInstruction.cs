/*
 * Each opcode class matches its instruction bytes, executes them at an address, and reports its
 * cycle count.
 */
namespace _8052Sim
{
	public interface IInstruction
	{
		int ExecutionTimeInCycles { get; }
		void Execute(ushort address, byte b1, byte b2, byte b3);
		ushort AddressOverInstruction(ushort address, byte b1, byte b2, byte b3);
		ushort AddressIntoInstruction(ushort address, byte b1, byte b2, byte b3);
		bool Detect(byte b1, byte b2, byte b3);
	}
}
