/*
 * Two internal result states, each defaulting to NONE until set.
 */
using UnityEngine;

internal enum WWW_RESPONSE_STATE
{
	NONE,
	SUCCESS,
	FAILURE
}

internal enum RESPONSE_STATE
{
	NONE,
	OK,
	ERROR
}
