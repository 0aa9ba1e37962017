/*
 * Wraps one LCM channel for a message type T. The constructor opens a UDP multicast LCM instance
 * whose address comes from LcmUrl. StartRecieve subscribes, so MessageReceived decodes each
 * arrival into the shared data field. StartSend starts a repeating timer that publishes data every
 * timerPeriod milliseconds. Sending and receiving share the same data object and counters, and
 * Close stops the timer before closing the LCM instance.
 */
using System;
using System.Timers;
using LCM.LCM;

namespace Obmelor.Message
{
		public class LcmTransfer<T> : LCMSubscriber, StandardTransfer where T : LCMEncodable
		{

				private int timerPeriod;
				private string lcmName;
				private Timer RUtimer;
				public bool debug;
				public int recvCount;
				public int sendCount;
				public T data;
				public LCM.LCM.LCM lcm;

				public LcmTransfer (string name, int index = 1, int millisecond = 1000)
				{
						this.debug = false;
						this.recvCount = 0;
						this.sendCount = 0;
						this.lcmName = name;
						this.timerPeriod = millisecond;
						this.Init (index);
				}

				public void Close ()
				{
						if (RUtimer != null) {
								RUtimer.Stop ();
						}
						lcm.Close ();
				}

				public void Init (int index = 1)
				{
						lcm = new LCM.LCM.LCM (new string[] { LcmUrl (index) });
				}



				public void MessageReceived (LCM.LCM.LCM lcm, string channel, LCMDataInputStream ins)
				{
						// Skips the leading 8-byte fingerprint so decoding starts at the first
						// field; data must already hold an instance because it is filled in place.
						ins.ReadInt64 ();
						data._decodeRecursive (ins);
						recvCount++;
						if (debug) {
								Console.WriteLine ("{0} recv count:{1}", lcmName, recvCount);
						}
				}

				public void Send ()
				{
						lcm.Publish (lcmName, data);
						sendCount++;
						if (debug) {
								Console.WriteLine ("{0} send count:{1}", lcmName, sendCount);
						}
				}
				public void StartRecieve ()
				{
						lcm.Subscribe (lcmName, this);
				}

				public void StartSend ()
				{

						try {

								// The timer raises Elapsed on a thread-pool thread, so Send runs
								// concurrently with any reader of data; a failure here ends the
								// whole process with exit code 1.
								RUtimer = new global::System.Timers.Timer (timerPeriod);
								RUtimer.Elapsed += new ElapsedEventHandler (ProcessFunc);
						        RUtimer.AutoReset = true;
								RUtimer.Enabled = true;
												
					            RUtimer.Start();
				        } catch (Exception ex) {

								Console.Error.WriteLine ("Ex: " + ex);
								Environment.Exit (1);
				        }
				}
				private void ProcessFunc(object sender, ElapsedEventArgs e)
				{
						Send();
				}
				public void StopRecieve ()
				{
						lcm.Unsubscribe (lcmName, this);
				}

				public void StopSend ()
				{

						// Requires a prior StartSend, since RUtimer is only created there.
						RUtimer.Stop ();
				}

				private string LcmUrl (int index = 1)
				{
						int port = 7620;
						int offset = port + index;
						if (offset > 25599) {
								offset = 25599;
						}
						int low = offset % 100;
						int high = offset / 100;
						return string.Format ("udpm://239.255.{2}.{1}:{0}?ttl=3", offset, low, high);
				}  
				
		}
}
