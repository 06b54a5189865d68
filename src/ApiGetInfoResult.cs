/*
 * Holds the registration flag and ban state, both non-null from construction so they can be filled
 * in place.
 */
using UnityEngine;

public class ApiGetInfoResult {
	public string is_user = string.Empty;
	public BanInfomation ban_information = new BanInfomation();

	public class BanInfomation
	{
		public int status;
		public string end_at;
	}
}
