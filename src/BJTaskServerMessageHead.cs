/*
 * Holds integer constants for the task server protocol: the request and acknowledgement values and
 * the message ids. The ids run one apart from 0x2800, and the first id equals the task base value.
 */
using UnityEngine;

public static class BJTaskServerMessageHead  {


	/*任务服务器相关宏定义*/
	//请求相应标识
	public const int OGID_MSGBASE_TASKBASE = 0x2800;
	//请求
	public const int REQ = 0x00000000;
	//响应
	public const int ACK = 0x08000000;
	
	
	/*协议定义*/
	//登录相关
	public const int OGID_TASKSERVER_LOGIN = 0x2800;
	//任务
	public const int OGID_TASKSERVER_TASK = 0x2801;
	//聊天
	public const int OGID_TASKSERVER_CHAT = 0x2802;
	/// <summary>
	/// The ids after chat continue the same sequence up to 0x2807.
	/// </summary>
	public const int OGID_TASKSERVER_TASK_DATA = 0x2803;
	public const int OGID_TASKSERVER_TASK_BONUS = 0x2804;
	public const int OGID_TASKSERVER_ONLINE = 0x2805;
	public const int OGID_TASKSERVER_MSG = 0x2806;
	public const int OGID_TASKSERVER_LABA = 0x2807;
	
}
/*宏定义结束*/
