/*
 * Defines the contract for a data link to a controller, opened with a pair of keys. Variable reads
 * and thread reads each have their own Start, Perform and Cancel transaction calls, and writes are
 * grouped between StartWrite and PerformWrite. The read and write calls return only a bool, so
 * variable data, thread data, status, start/stop results and call stacks reach callers through the
 * events, whose delegate shapes are declared below.
 */
using System;
using System.Collections.Generic;

namespace Main.Modules.Core {
  public interface InsightData {
    void Open(uint key1, uint key2);
    void Close();

    void StartTransaction();
    void PerformTransaction();
    void CancelTransaction();
    /// <summary>
    /// The raw default is bound at compile time, so callers through this interface get false when
    /// they omit it, whatever an implementation declares.
    /// </summary>
    bool ReadVar(Core.nodeData nd, int start, uint elem_count, uint elem_size, bool raw = false);
    bool ReadVarRef(vmapTask task, UInt32 threadRef, UInt32 n_ref, bool access, int start, uint elem_count, uint elem_size, bool raw = false);

    /// <summary>
    /// Thread reads use these calls, separate from the variable read transaction above.
    /// </summary>
    void StartThreadTransaction();
    void PerformThreadTransaction();
    void CancelThreadTransaction();
    bool ReadThread(Core.nodeData nd, int start, uint elem_count, uint elem_size);

    bool WriteVar(Core.nodeData nd, int AccessOffset, int start, uint elem_count, uint elem_size, byte[] data);
    void PrepareData(vmapTask task);

    void StartWrite();
    void PerformWrite();

    event Action<bool> BulkUpdate;
    event StatusHandler StatusUpdate;
    event VarUpdatedHandler VarUpdated;
    event ThreadUpdatedHandler ThreadUpdated;
    event StartStopStatusHandler StartStopStatus;
    event StackUpdateHandler StackUpdate;
  }

  public delegate void StatusHandler(UInt32 key1, UInt32 key2, sbyte status, UInt32 flags);
  public delegate void VarUpdatedHandler(UInt32 key1, UInt32 key2, UInt16 task_id, UInt32 thr_ref, UInt32 dseg_ref, VarFlags flags, int start_idx, UInt32 size, byte[] data);
  public delegate void ThreadUpdatedHandler(UInt32 key1, UInt32 key2, UInt16 task_id, UInt32 thr_ref, UInt32 dseg_ref, ThreadFlags flags, int start_idx, byte[] data);
  public delegate void StartStopStatusHandler(UInt16 task_id, UInt32 dseg_ref, int start, int res, int status, bool starting, bool stopped);
  public delegate void StackUpdateHandler(UInt16 task_id, UInt32 dseg_ref, int start_idx, UInt32 thr_ref, List<ValueTuple<UInt32, UInt32>> stack);

  /// <summary>
  /// The bits combine, so a value of 3 carries both REFERENCE and INVALID.
  /// </summary>
  [Flags]
  public enum VarFlags : ushort {
    REFERENCE = 1,
    INVALID = 2
  };
  [Flags]
  public enum VmapScope
  {
    // IO Var
    VAR = 1,
    // A !IN variable
    INPUT = 2,
    // A !OUT variable
    OUTPUT = 3,
    // A function, function block, program all its locals, arguments, return values
    PROGRAM = 4,
    // A bitmask for the first three values
    BITMASK = VAR | INPUT | OUTPUT,
    // A marker to indicate that the scope is otherwise valid but type and var both should be null
    GLOBAL = 0x80,
  }
  public enum StackEntryType
  {
    // No position in the code or no code or no stack frame
    NONE = 0,
    // Function
    FUNCTION = 1,
    // Function block
    FUNCTION_BLOCK = 2,
    // Async function block
    ASYNC_FUNCTION_BLOCK = 3,
    // Thread block
    THREAD_BLOCK = 4,
    // Program
    PROGRAM = 5
  }
}
