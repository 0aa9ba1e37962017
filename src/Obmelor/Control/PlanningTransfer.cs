/*
 * Receives mt_info_report messages on the "mt_info_report" channel and passes each decoded report
 * to the shared MapMatcher through FreshMap, counting the arrivals in count. mapMatcher must be
 * assigned before StartSubscribe, because the handler calls it without a null check. StopSubscribe
 * ends delivery, and Close shuts the bus.
 */
using LCM.LCM;
using obu_lcm;
using Obmelor.Map;
using Obmelor.Obu;
using System;
using System.Net.Sockets;
using System.Threading;

 namespace Obmelor.Control
{
 		public class PlanningTransfer : LCMSubscriber
 		{
		public double count;
		//original parameters
		public obu_lcm.control_cmd control_out = new control_cmd(); //时间控制指令
		//record and analysis parameters
		#region private parameters
		//inner parameters
		protected LCM.LCM.LCM lcm;   //  消息库
		#endregion

		public MapMatcher mapMatcher;

	//构造
	public PlanningTransfer(int index)
		{
				 lcm = new LCM.LCM.LCM(new string[] { Platoon.LcmUrl(index) });  //消息库的初始化，搞地址端口

		}
		//开始订阅
      public void StartSubscribe()
      {
				 try
				 {
					 lcm.Subscribe("mt_info_report", this);
				 }
				 catch (Exception e)
				 {
					 Console.Error.WriteLine("Ex: " + e);
					 // A failed subscription ends the whole process with exit code 1.
					 global::System.Environment.Exit(1);
				 }
     }
		     //停止订阅
		public void StopSubscribe()
		{
			lcm.Unsubscribe("mt_info_report", this);
		}
	
		//关闭
		public void Close()
		{
			lcm.Close();
		}

		//消息接收
		public void MessageReceived(LCM.LCM.LCM lcm, string channel, LCMDataInputStream ins)
		{
			mt_info_report product = new mt_info_report(ins);
			mapMatcher.FreshMap(product);
			count++;
		Thread.Sleep(1);
		}
	}
}
