/*
 * Declares callback signatures for a request's success result string and its failure code.
 */
using UnityEngine;

namespace ZenbeVik
{
	public delegate void RequestListenerSucces(string result);
	public delegate void RequestListenerFailure(int code);

}
