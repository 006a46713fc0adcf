/*
 * Static key names and listener type codes 100 to 102 (init, pay, exit) for response data;
 * instances carry no state.
 */
using UnityEngine;

public class Response
{
	public static string TYPE = "type";
	public static long LISTENER_TYPE_INIT = 100L;
	public static long LISTENER_TYPE_PAY = 101L;
	public static long LISTENER_TYPE_EXIT = 102L;
	public static string CODE = "code";
	public static string STATUS = "status";
	public static string MESSAGE = "message";
	public static string DATA = "data";
	public static string TRADEID = "tradeId";
	
	public Response ()
	{
	}
}
