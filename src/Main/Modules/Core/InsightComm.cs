/*
 * Connects the singleton device link to the insight protocol on the "/IE" topic, both for replies
 * coming in and for requests going out. Each incoming payload is dispatched on its first command
 * byte, decoded with a BinaryReader and passed on as one of the public events. Outgoing requests
 * are packed into byte arrays and handed to DeviceComm.SendData. A shared key pair, set by info or
 * status replies, filters value and thread replies, and the last status byte gates reads. Reads
 * are batched between StartTransaction and PerformTransaction; writes batch only after StartWrite
 * and are otherwise sent immediately.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Main.Data;

namespace Main.Modules.Core
{	
	public class InsightComm : InsightData
	{
		/// <summary>
		/// Built during type initialization, so the first use of Instance runs the constructor,
		/// which subscribes to DeviceComm and registers InsightHandler for the topic.
		/// </summary>
		private static readonly InsightComm instance = new InsightComm();

		/// <summary>
		/// Read batches stop accepting records once their buffer plus one more 24-byte record would
		/// reach this size.
		/// </summary>
		private const int MAX_PAYLOAD_LEN = 32000; // Driver buffer 32kB 
		/// <summary>
		/// Command codes, sent as the first byte of every payload in both directions;
		/// InsightHandler compares the received byte against these values.
		/// </summary>
		public enum IECommands : uint
		{
			MSG_INFO = 1,           	/* IE information */
			MSG_OPEN = 2,            	/* Open the application for the operation */
			MSG_CLOSE = 3,           	/* Close the open active application */
			MSG_STATUS = 4,          	/* Response with the information of the active application */
			MSG_READ_ORD = 5,        	/* Message to read out variable values */
			MSG_VAL_DATA = 6,        	/* Response with the meassured values for the counters */
			MSG_WRITE_ORD = 7,    	/* Message to write variable values */
			MSG_THR_START_STOP = 0x10, 	/* Start/Stop thread */
			MSG_THR_STACK = 0x12,		/* Read stack/return stack*/
			MSG_THR_READ_STATUS = 0x13, /* Get thread current status */
			MSG_BREAK_ENA = 32			/* Enable breakpoints */
		};
		[Flags]
		public enum IEInfoFlags : uint
		{
			IE_INFO_FLAGS_INSIGHT = 1 << 0 // Insight Capable
		};
		[Flags]
		public enum IEMode : uint
		{
			IE_MODE_MON = 1 << 0, // The monitor mode is valid
			IE_MODE_INST = 1 << 1, // The instrumentation mode is valid
		};
		/// <summary>
		/// Bits written into the ushort flags field of each read record: Access comes from the
		/// caller's access argument and Raw from the raw argument.
		/// </summary>
		[Flags]
		private enum ReadWriteFlags : ushort
		{
			Access = 1 << 0,
			Raw = 1 << 1,
		}

		private readonly Main.Data.DeviceComm comm;

		public event StatusHandler StatusUpdate;
		public event VarUpdatedHandler VarUpdated;
		public event Action<bool> BulkUpdate;
		public event ThreadUpdatedHandler ThreadUpdated;
		public event StartStopStatusHandler StartStopStatus;
		public event StackUpdateHandler StackUpdate;
		public event Action<bool> InsightInfoUpdated;
		readonly string TOPIC_INSIGHT = "/IE";
		public readonly string NAME = "insight";

		public EventHandler ConnectedChanged, DeviceConnectedChanged, VmapFileChanged;
		public Action StatusUpdated;

		Log logger;
		public bool LogEnabled = false;
		/// <summary>
		/// Session key pair, filled from MSG_INFO when the insight bit is set, or from MSG_STATUS
		/// with status 1. Value and thread replies carrying any other pair are dropped, and
		/// CheckKeys compares against it.
		/// </summary>
		private uint[] keys = new uint[2];
		private IEMode IeMode;
		/// <summary>
		/// Last status byte received in MSG_STATUS. It starts at 0, and ReadVarRef and ReadThread
		/// queue requests only while it equals 1.
		/// </summary>
		private sbyte status ;

		public static InsightComm Instance => instance;
		
		private InsightComm()
		{
			comm = Main.Data.DeviceComm.Instance;
			comm.ConnectedChanged += new EventHandler(OnConnectionChanged);
			comm.DeviceConnectedChanged += new EventHandler(OnDeviceConnectionChanged);
			comm.RegisterModule(TOPIC_INSIGHT, this.InsightHandler, null);
			logger = Log.Instance;
		}

		void OnBulkUpdate(bool ena)
		{
			BulkUpdate?.Invoke(ena);
		}

		void OnVarUpdated(uint key1, uint key2, ushort task_id, uint thr_ref, uint var_ref, VarFlags flags, int start_idx, uint size, byte[] data)
		{
			VarUpdated?.Invoke(key1, key2, task_id, thr_ref, var_ref, flags, start_idx, size, data);
		}

		void OnThreadUpdated(uint key1, uint key2, ushort task_id, uint thr_ref, uint var_ref, ThreadFlags flags, int start_idx, byte[] data)
		{
			ThreadUpdated?.Invoke(key1, key2, task_id, thr_ref, var_ref, flags, start_idx, data);
		}
		
		void OnStatusUpdate(uint key1, uint key2, sbyte status, uint flags)
		{
			StatusUpdate?.Invoke(key1, key2, status, flags);
		}

		void OnStartStopStatus(ushort task_id, uint dseg_ref, int start, int res, int status, bool starting, bool stopped)
		{
			StartStopStatus?.Invoke(task_id, dseg_ref, start, res, status, starting, stopped);
		}

		void OnStackUpdate(ushort task_id, uint dseg_ref, int start_idx, uint thr_ref, List<(uint, uint)> stack)
		{
			StackUpdate?.Invoke(task_id, dseg_ref, start_idx, thr_ref, stack);
		}

		void OnInsightInfo(bool ena)
		{
			InsightInfoUpdated?.Invoke(ena);
		}
		
		/// <summary>
		/// Formats and stores the entry only when LogEnabled is true, so no String.Format work is
		/// done while logging is off.
		/// </summary>
		void AddLog(string format, params object[] arg)
		{
			if (LogEnabled == true)
			{
				Log.LogEntry entry = new Log.LogEntry();
				entry.Message = String.Format(format, arg);
				entry.Prefix = NAME;
				entry.Time = DateTime.Now;
				logger.Add(entry);
			}
		}

		/// <summary>
		/// Reads the command byte and decodes the rest according to it. Unknown commands are
		/// ignored. A payload that ends early throws EndOfStreamException, which is swallowed, so
		/// the message is dropped without an event.
		/// </summary>
		private void InsightHandler(string topic, byte[] payload, object userdata)
		{
			using (BinaryReader br = new BinaryReader(new MemoryStream(payload)))
			{
				try
				{
					byte cmd = br.ReadByte();
					switch (cmd)
					{
						case (int)IECommands.MSG_INFO:
							// MSG_INFO layout: command byte, u32 flags, then two u32 keys only if
							// the insight bit is set. For example, flags 1 make a 13-byte payload,
							// while flags 0 leave the keys unchanged.
							IEInfoFlags flags = (IEInfoFlags)br.ReadUInt32();
							if ((flags & IEInfoFlags.IE_INFO_FLAGS_INSIGHT) != 0)
							{
								keys[0] = br.ReadUInt32();
								keys[1] = br.ReadUInt32();
							}
							OnInsightInfo((flags & IEInfoFlags.IE_INFO_FLAGS_INSIGHT) != 0);
							AddLog("IE Info: {0}", flags);
							break;

						// MSG_STATUS layout: command byte, sbyte status, two u32 keys, u32 flags
						// (14 bytes). The keys are adopted only when status is 1, but the event
						// always reports the received pair.
						case (int)IECommands.MSG_STATUS:
							uint flagval;
							uint[] new_key = new uint[2];
							status = br.ReadSByte();
							new_key[0] = br.ReadUInt32();
							new_key[1] = br.ReadUInt32();
							flagval = br.ReadUInt32();
							if (status == 1)
							{
								keys[0] = new_key[0];
								keys[1] = new_key[1];
							}

							OnStatusUpdate(new_key[0], new_key[1], status, flagval);
							break;

						case (int)IECommands.MSG_VAL_DATA:
							ParseVars(br);
							break;

						// Layout: command, flag byte, u16 task, u32 data segment ref, i32 start
						// index, i32 result, i32 thread status (24 bytes). Bit 0 means starting
						// and bit 1 means stopped, so sflags 3 sets both.
						case (int)IECommands.MSG_THR_START_STOP:
							byte sflags = br.ReadByte();
							ushort task_id = br.ReadUInt16();
							uint dseg_ref = br.ReadUInt32();
							int start_idx = br.ReadInt32();
							int result = br.ReadInt32();
							int thr_status = br.ReadInt32();
							bool starting = (sflags & 0x01) != 0;
							bool stopped = (sflags & 0x02) != 0;
							OnStartStopStatus(task_id, dseg_ref, start_idx, result, thr_status, starting, stopped);
							break;

						case (int)IECommands.MSG_THR_STACK:
							ParseStack(br);
							break;

						case (int)IECommands.MSG_THR_READ_STATUS:
							ParseThrStatus(br);
							break;
						default:
							break;
					}
				}
				catch (EndOfStreamException)
				{

				}
			}
		}

		/// <summary>
		/// After the command byte already consumed by InsightHandler come a flag byte, a u16 record
		/// count and two u32 keys. Each record is a 24-byte header (u16 task, u16 flags, u32 thread
		/// ref, u32 var ref, i32 start, u32 size) followed by size data bytes. A key mismatch
		/// returns before any event is raised.
		/// </summary>
		void ParseVars(BinaryReader br)
		{
			bool bulk = false;
			try
			{
				ushort count;
				uint[] key = new uint[2] ;
				br.ReadByte();
				count = br.ReadUInt16();
				key[0] = br.ReadUInt32();
				key[1] = br.ReadUInt32();

				if (key[0] != keys[0] || key[1] != keys[1])
				{
					return;
				}
				// The BulkUpdate(true) here is paired with BulkUpdate(false) either after the loop
				// or in the catch, so listeners never remain in bulk mode after a parse error.
				OnBulkUpdate(true);
				bulk = true;
				for (int v = 0; v != count; v++)
				{
					ushort task_id;
					ushort local_flags;
					uint thr_ref;
					uint var_ref;
					int start;
					uint size;
					byte[] data = null;

					task_id = br.ReadUInt16();
					local_flags = br.ReadUInt16();
					thr_ref = br.ReadUInt32();
					var_ref = br.ReadUInt32();
					start = br.ReadInt32();
					size = br.ReadUInt32();
					// ReadBytes returns fewer bytes if the payload ends early, so data can be
					// shorter than size; the next record's read then throws.
					if (size > 0)
						data = br.ReadBytes((int)size);
					else data = new byte[0];
					OnVarUpdated(key[0], key[1], task_id, thr_ref, var_ref, (VarFlags)local_flags, start, size, data);
				}
				OnBulkUpdate(false);
			}
			catch (Exception ex)
			{
				AddLog("Value data parse error: {0}", ex.Message);
				if (bulk)
					OnBulkUpdate(false);

			}
		}

		/// <summary>
		/// Uses the same layout as ParseVars, but raises ThreadUpdated with ThreadFlags and no size
		/// argument.
		/// </summary>
		void ParseThrStatus(BinaryReader br)
		{
			bool bulk = false;
			try
			{
				ushort count;
				uint[] key = new uint[2];
				br.ReadByte();
				count = br.ReadUInt16();
				key[0] = br.ReadUInt32();
				key[1] = br.ReadUInt32();
				Console.WriteLine("Vars: {0} , key {1:X8} {2:X8}", count, key[0], key[1]);

				if (key[0] != keys[0] || key[1] != keys[1])
				{
					return;
				}
				OnBulkUpdate(true);
				bulk = true;
				for (int Var = 0; Var != count; Var++)
				{
					ushort task_id;
					ushort local_flags;
					uint thr_ref;
					uint var_ref;
					int start;
					uint size;
					byte[] data = null;

					task_id = br.ReadUInt16();
					local_flags = br.ReadUInt16();
					thr_ref = br.ReadUInt32();
					var_ref = br.ReadUInt32();
					start = br.ReadInt32();
					size = br.ReadUInt32();
					if (size > 0)
						data = br.ReadBytes((int)size);
					else data = new byte[0];
					OnThreadUpdated(key[0], key[1], task_id, thr_ref, var_ref, (ThreadFlags)local_flags, start, data);
					Console.WriteLine("\tVar: {0:D}->{1:X8}: {3} @ {2}", task_id, var_ref, start, size);
				}
				OnBulkUpdate(false);
			}
			catch (Exception ex)
			{
				AddLog("Thread status parse error: {0}", ex.Message);
				if (bulk)
					OnBulkUpdate(false);

			}
		}

		/// <summary>
		/// Layout after the command byte: a skipped flag byte, u16 task, u32 data segment ref, i32
		/// start index, u32 thread ref, u16 count, then count pairs of u32 return address and code
		/// ref. With count 2, for example, that is 18 bytes plus 16. Any exception discards the
		/// partial list without raising StackUpdate.
		/// </summary>
		void ParseStack(BinaryReader br)
		{
			try
			{
				ushort count;
				ushort task_id;
				uint dseg_ref;
				int start_idx;
				uint thr_ref;
				List<(uint, uint)> stack = new List<(uint, uint)>();
				br.ReadByte();
				task_id = br.ReadUInt16();
				dseg_ref = br.ReadUInt32();
				start_idx = br.ReadInt32();
				thr_ref = br.ReadUInt32();
				count = br.ReadUInt16();
				for (int Var = 0; Var != count; Var++)
				{
					uint ret_addr = br.ReadUInt32();
					uint code_ref = br.ReadUInt32();
					Console.WriteLine("Stack: {0}: {1:X}, {2:X}", count - Var, ret_addr, code_ref);
					stack.Add((ret_addr, code_ref));
				}
				OnStackUpdate(task_id, dseg_ref, start_idx, thr_ref, stack);
			}
			catch
			{

			}
		}

		/// <summary>
		/// Only the first two elements are compared; extra elements are ignored and a shorter array
		/// is rejected.
		/// </summary>
		public bool CheckKeys(uint[] keys)
		{
			if (keys.Length < 2)
			{
				return false;
			}
			if ((this.keys[0] != keys[0]) || (this.keys[1] != keys[1]))
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Sets or clears the given bits in IeMode and then calls SendIEMode; the same call is made
		/// again on every device reconnect.
		/// </summary>
		public void SetIEMode(IEMode mode, bool state)
		{
			if (state)
			{
				IeMode |= mode;
			}
			else
			{
				IeMode &= ~mode;
			}
			SendIEMode();
		}

		void SendIEMode()
		{
			if (!DeviceComm.Instance.DeviceConnected)
			{
				return;
			}
		}

		/// <summary>
		/// 9-byte MSG_OPEN: command at 0, key1 at 1, key2 at 5. Nothing is sent and nothing is
		/// queued while the device is disconnected.
		/// </summary>
		void SendIEOpen(uint key1, uint key2)
		{
			if (DeviceComm.Instance.DeviceConnected)
			{
				byte[] data = new byte[9];
				data[0] = (byte)IECommands.MSG_OPEN;
				BitConverter.GetBytes(key1).CopyTo(data, 1);
				BitConverter.GetBytes(key2).CopyTo(data, 5);
				DeviceComm.Instance.SendData(TOPIC_INSIGHT, data);
			}
		}

		void SendIEClose()
		{
			if (DeviceComm.Instance.DeviceConnected)
			{
				byte[] data = new byte[1];
				data[0] = (byte)IECommands.MSG_CLOSE;
				DeviceComm.Instance.SendData(TOPIC_INSIGHT, data);
			}
		}

		/// <summary>
		/// 20-byte payload: command, start flag, u16 task at 2, u32 ref at 4, index at 8, element
		/// count at 12, size at 16. An array node sends its index with count 1, a scalar sends 0
		/// and 0, and a null node sends zeros everywhere. The stack is reset even when nothing is
		/// sent.
		/// </summary>
		public void SendIEStartStopThread(nodeData node, bool start)
		{
			ushort task_id = 0;
			uint dseg_ref = 0;

			if (node != null)
			{
				if (node.Data is ThreadData)
					((ThreadData)node.Data).ResetStack();
				task_id = node.task.task_ref;
				dseg_ref = node.Ref;
			}

			if (DeviceComm.Instance.DeviceConnected)
			{
				byte[] data = new byte[20];
				data[0] = (byte)IECommands.MSG_THR_START_STOP;
				data[1] = (byte)(start ? 1 : 0);
				BitConverter.GetBytes(task_id).CopyTo(data, 2);
				BitConverter.GetBytes(dseg_ref).CopyTo(data, 4);

				if (node != null)
				{
					if (node.var.IsArray)
					{
						BitConverter.GetBytes(node.index).CopyTo(data, 8);
						BitConverter.GetBytes(1).CopyTo(data, 12);
						BitConverter.GetBytes(node.var.size).CopyTo(data, 16);
					}
					else
					{
						BitConverter.GetBytes(0).CopyTo(data, 8);
						BitConverter.GetBytes(0).CopyTo(data, 12);
						BitConverter.GetBytes(node.var.size).CopyTo(data, 16);
					}
				}
				else
				{
					BitConverter.GetBytes(0).CopyTo(data, 8);
					BitConverter.GetBytes(0).CopyTo(data, 12);
					BitConverter.GetBytes(0).CopyTo(data, 16);
				}

				DeviceComm.Instance.SendData(TOPIC_INSIGHT, data);
			}
		}

		public void SendIEBreakpointsEnable(bool enable)
		{
			if (DeviceComm.Instance.DeviceConnected)
			{
				byte[] data = new byte[2];
				data[0] = (byte)IECommands.MSG_BREAK_ENA;
				data[1] = (byte)(enable ? 1 : 0);

				DeviceComm.Instance.SendData(TOPIC_INSIGHT, data);
			}
		}

		/// <summary>
		/// Same 20-byte layout as start/stop with flag byte 0. The node must be non-null because
		/// its task and var are dereferenced.
		/// </summary>
		public void SendIEThreadGetStack(nodeData node)
		{
			if (DeviceComm.Instance.DeviceConnected)
			{
				byte[] data = new byte[20];
				data[0] = (byte)IECommands.MSG_THR_STACK;
				data[1] = 0;
				BitConverter.GetBytes(node.task.task_ref).CopyTo(data, 2);
				BitConverter.GetBytes(node.Ref).CopyTo(data, 4);
				if (node.var.IsArray)
				{
					BitConverter.GetBytes(node.index).CopyTo(data, 8);
					BitConverter.GetBytes(1).CopyTo(data, 12);
					BitConverter.GetBytes(node.var.size).CopyTo(data, 16);
				}
				else
				{
					BitConverter.GetBytes(0).CopyTo(data, 8);
					BitConverter.GetBytes(0).CopyTo(data, 12);
					BitConverter.GetBytes(node.var.size).CopyTo(data, 16);
				}
				DeviceComm.Instance.SendData(TOPIC_INSIGHT, data);
			}
		}

		/// <summary>
		/// Sends a single-record write: a 28-byte header (command, flag 0, count 1, then the record
		/// fields at 4 to 27) followed by all of val. A 4-byte val, for example, gives a 32-byte
		/// payload.
		/// </summary>
		void SendWriteVar(ushort task_id, uint thr_ref, uint dseg_ref, ushort flags, int start, uint elem_count, uint elem_size, byte[] val)
		{
			if (DeviceComm.Instance.DeviceConnected && val != null)
			{
				byte flag = 0;
				byte[] data = new byte[28 + val.Length];
				data[0] = (byte)IECommands.MSG_WRITE_ORD;
				data[1] = flag;
				BitConverter.GetBytes((ushort)1).CopyTo(data, 2);
				BitConverter.GetBytes(task_id).CopyTo(data, 4);
				BitConverter.GetBytes(flags).CopyTo(data, 6);
				BitConverter.GetBytes(thr_ref).CopyTo(data, 8);
				BitConverter.GetBytes(dseg_ref).CopyTo(data, 12);
				BitConverter.GetBytes(start).CopyTo(data, 16);
				BitConverter.GetBytes(elem_count).CopyTo(data, 20);
				BitConverter.GetBytes(elem_size).CopyTo(data, 24);
				
				Array.Copy(val, 0, data, 28, val.Length);

				DeviceComm.Instance.SendData(TOPIC_INSIGHT, data);
			}
		}

		/// <summary>
		/// Forwards the event first, then pushes the current mode once the device reports that it
		/// is connected.
		/// </summary>
		private void OnDeviceConnectionChanged(object sender, EventArgs e)
		{
			DeviceConnectedChanged?.Invoke(sender, e);
			if (comm.DeviceConnected)
			{
				SendIEMode();
			}
		}
		private void OnConnectionChanged(object sender, EventArgs e)
		{
			ConnectedChanged?.Invoke(sender, e);
		}

		public void PrepareData(vmapTask task)
		{
		}

		public string VmapFile { get; protected set; }

		public void SetVmapFile(string file)
		{
			VmapFile = file;
			VmapFileChanged?.Invoke(file, EventArgs.Empty);
		}

		public void Open(uint key1, uint key2)
		{
			SendIEOpen(key1, key2);
		}
		public void Close()
		{
			SendIEClose();
		}

		/// <summary>
		/// Accumulates read records behind a 4-byte header (command, flag, u16 count). The header
		/// is written at construction to reserve space and rewritten in GetData with the final
		/// count. Each record takes 24 bytes: 2+2+4+4+4+4+4.
		/// </summary>
		class ReadRequest
		{
			byte command = (byte)IECommands.MSG_READ_ORD;
			byte flag;
			ushort count ;
			MemoryStream ms;
			public BinaryWriter Writer;
			public ushort Count => count;

			public ReadRequest() : this((byte)IECommands.MSG_READ_ORD)
			{
				
			}

			private void WriteHeader()
			{
				Writer.Seek(0, SeekOrigin.Begin);
				Writer.Write(command);
				Writer.Write(flag);
				Writer.Write(count);
			}
			public ReadRequest(byte cmd)
			{
				command = cmd;
				count = 0;
				ms = new MemoryStream();
				Writer = new BinaryWriter(ms);
				WriteHeader();
			}
			public void Clear()
			{
				Writer.Seek(0, SeekOrigin.Begin);
				ms.SetLength(0);
			}
			public bool AddVar(ushort task_id, uint thread_ref, uint var_ref, ushort flags, int start, uint elem_count, uint elem_size)
			{
				// An empty request is 4 bytes and is accepted while length plus 24 stays below
				// 32000. Tracing this, the 1333rd record brings the length to 31996, and the next
				// one is refused.
				if (((ms.Length + 24) >= MAX_PAYLOAD_LEN))
				{
					// Perform read and start a new transaction
					return false;
				}
				count++;

				Writer.Write(task_id);
				Writer.Write(flags);
				Writer.Write(thread_ref);
				Writer.Write(var_ref);
				Writer.Write(start);
				Writer.Write(elem_count);
				Writer.Write(elem_size);
				return true;
			}

			/// <summary>
			/// Returns null when no record was added, so callers send nothing for an empty batch.
			/// </summary>
			public byte[] GetData()
			{
				if (count > 0)
				{
					WriteHeader();
					return ms.ToArray();
				}
				return null;
			}
		}

		/// <summary>
		/// A null field means no batch is open for that kind of request.
		/// </summary>
		ReadRequest readRequest = null;
		WriteRequest writeRequest = null;
		ReadRequest readThreadRequest = null;

		public void StartTransaction()
		{
			readRequest = new ReadRequest();
		}

		/// <summary>
		/// The request is kept when the device is disconnected or the batch is empty, so its
		/// records wait for a later call or for CancelTransaction.
		/// </summary>
		public void PerformTransaction()
		{
			if (readRequest == null)
				return;
			if (DeviceComm.Instance.DeviceConnected)
			{
				var ba = readRequest.GetData();
				if (ba != null)
				{
					DeviceComm.Instance.SendData(TOPIC_INSIGHT, ba);
					readRequest.Clear();
					readRequest = null;
				}
			}
		}
		public void CancelTransaction()
		{
			readRequest.Clear();
			readRequest = null;
		}

		public void StartThreadTransaction()
		{
			readThreadRequest = new ReadRequest((byte)IECommands.MSG_THR_READ_STATUS);
		}

		public void PerformThreadTransaction()
		{
			if (readThreadRequest == null)
				return;
			if (DeviceComm.Instance.DeviceConnected)
			{
				var ba = readThreadRequest.GetData();
				if (ba != null)
				{
					DeviceComm.Instance.SendData(TOPIC_INSIGHT, ba);
					readThreadRequest.Clear();
					readThreadRequest = null;
				}
			}
		}
		public void CancelThreadTransaction()
		{
			readThreadRequest.Clear();
			readThreadRequest = null;
		}

		/// <summary>
		/// A null task maps to 0xFFFF. With no open batch, the record goes into a new request that
		/// is sent immediately; if the device is disconnected, that request stays open and later
		/// reads join it. When the open batch is full, it is sent and a new one starts with this
		/// record, to be sent on the next PerformTransaction. Returns false only when status is not
		/// 1.
		/// </summary>
		public bool ReadVarRef(vmapTask task, uint threadRef, uint nref, bool access, int start, uint elem_count, uint elem_size, bool raw = false)
		{
			ushort task_id;
			ReadWriteFlags flags = (ReadWriteFlags)0;
			if (task == null)
				task_id = 0xFFFF;
			else
				task_id = task.task_ref;
			if (access)
				flags |= ReadWriteFlags.Access;
			if (raw)
				flags |= ReadWriteFlags.Raw;
			if (status == 1)
			{
				if (readRequest == null)
				{
					readRequest = new ReadRequest();
					readRequest.AddVar(task_id, threadRef, nref, (ushort)flags, start, elem_count, elem_size);

					PerformTransaction();
					return true;
				}

				if (! readRequest.AddVar(task_id, threadRef, nref, (ushort)flags, start, elem_count, elem_size))
				{
					PerformTransaction();
					readRequest = new ReadRequest();
					readRequest.AddVar(task_id, threadRef, nref, (ushort)flags, start, elem_count, elem_size);
				}
				return true;
			}
			
			return false;
		}

		public bool ReadVar(nodeData nd, int start, uint elem_count, uint elem_size, bool raw = false)
		{
			return ReadVarRef(nd.task, nd.ThreadRef, nd.Ref, nd.Access, start, elem_count, elem_size, raw);
		}

		/// <summary>
		/// Mirrors ReadVarRef with MSG_THR_READ_STATUS and readThreadRequest, taking the task, refs
		/// and Access from the node and never setting Raw.
		/// </summary>
		public bool ReadThread(nodeData nd, int start, uint elem_count, uint elem_size)
		{
			ushort task_id;
			ReadWriteFlags flags = (ReadWriteFlags)0;
			if (nd.task == null)
				task_id = 0xFFFF;
			else
				task_id = nd.task.task_ref;
			if (nd.Access)
				flags |= ReadWriteFlags.Access;
			if (status == 1)
			{
				Console.WriteLine("Read Thread: {0:X4}, start {1}, count: {2}, size: {3}, Access: {4}", nd.Ref, start, elem_count, elem_size, nd.Access);
				if (readThreadRequest == null)
				{
					readThreadRequest = new ReadRequest((byte)IECommands.MSG_THR_READ_STATUS);
					readThreadRequest.AddVar(task_id, nd.ThreadRef, nd.Ref, (ushort)flags, start, elem_count, elem_size);
					PerformThreadTransaction();
					return true;
				}

				if (!readThreadRequest.AddVar(task_id, nd.ThreadRef, nd.Ref, (ushort)flags, start, elem_count, elem_size))
				{
					PerformThreadTransaction();
					readThreadRequest = new ReadRequest((byte)IECommands.MSG_THR_READ_STATUS);
					readThreadRequest.AddVar(task_id, nd.ThreadRef, nd.Ref, (ushort)flags, start, elem_count, elem_size);
				}
				return true;
			}
			
			return false;
		}

		public void StartWrite()
		{
			writeRequest = new WriteRequest();
		}

		/// <summary>
		/// Like PerformTransaction, this keeps the batch when disconnected or empty, so queued
		/// writes are not lost.
		/// </summary>
		public void PerformWrite()
		{
			if (writeRequest == null)
				return;
			if (DeviceComm.Instance.DeviceConnected)
			{
				var ba = writeRequest.GetData();
				if (ba != null)
				{
					DeviceComm.Instance.SendData(TOPIC_INSIGHT, ba);
					writeRequest.Clear();
					writeRequest = null;
				}
			}
		}

		/// <summary>
		/// Uses the same 4-byte header as ReadRequest. Each record is 24 bytes plus elem_size times
		/// elem_count data bytes, with no payload cap.
		/// </summary>
		class WriteRequest
		{
			byte command = (byte)IECommands.MSG_WRITE_ORD;
			byte flag;
			ushort count;
			MemoryStream ms;
			public BinaryWriter Writer;

			public WriteRequest()
			{
				count = 0;
				ms = new MemoryStream();
				Writer = new BinaryWriter(ms);
				WriteHeader();
			}

			private void WriteHeader()
			{
				Writer.Seek(0, SeekOrigin.Begin);
				Writer.Write(command);
				Writer.Write(flag);
				Writer.Write(count);
			}

			public void Clear()
			{
				Writer.Seek(0, SeekOrigin.Begin);
				ms.SetLength(0);
			}

			public void AddVar(ushort task_id, uint thr_ref, uint dseg_ref, ushort flags, int start, uint elem_count, uint elem_size, byte[] data)
			{
				// With elem_size 4 and elem_count 3, 12 bytes are needed: a 10-byte array skips
				// the record without counting it, and a 16-byte array writes only its first 12
				// bytes.
				if ((elem_size * elem_count) > data.LongLength)
				{
					Console.WriteLine("Data is too small: {0} vs {1}x{2}={3}", data.Length, elem_size, elem_count, (elem_size*elem_count));
					return;
				}
				count++;
				Writer.Write(task_id);
				Writer.Write(flags);
				Writer.Write(thr_ref);
				Writer.Write(dseg_ref);
				Writer.Write(start);
				Writer.Write(elem_count);
				Writer.Write(elem_size);
				Writer.Write(data, 0, (int)(elem_size * elem_count));
			}

			public byte[] GetData()
			{
				if (count > 0)
				{
					WriteHeader();
					return ms.ToArray();
				}
				return null;
			}
		}
		/// <summary>
		/// The target ref is the node ref plus AccessOffset; for example, 0x100 plus 8 gives 0x108.
		/// Access becomes flag 1, otherwise 0. Returns false for null or too-short data, or when no
		/// batch is open and the device is disconnected. An open batch accepts the record whatever
		/// the connection state.
		/// </summary>
		public bool WriteVar(nodeData nd, int AccessOffset, int start, uint elem_count, uint elem_size, byte[] data)
		{
			ushort task_id;
			if (nd.task == null)
				task_id = 0xFFFF;
			else
				task_id = nd.task.task_ref;
			uint ref_;
			ref_ = (uint)(nd.Ref + AccessOffset);
			Console.WriteLine("Write: {0}->{1:X8}: {2}x{3} @ {4}", task_id, ref_, elem_count, elem_size, start);

			if (data == null || (elem_size * elem_count) > data.LongLength)
				return false;
			if (writeRequest == null)
			{
				if (!DeviceComm.Instance.DeviceConnected)
					return false;
				SendWriteVar(task_id, nd.ThreadRef, ref_, (ushort)(nd.Access?1:0), start, elem_count, elem_size, data);
			}
			else writeRequest.AddVar(task_id, nd.ThreadRef, ref_, (ushort)(nd.Access ? 1 : 0), start, elem_count, elem_size, data);

			return true;
		}
	}
}
