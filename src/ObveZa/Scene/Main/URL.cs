/*
 * Constant HTTP endpoints for a REST service updating user status and recording logins, actions
 * and scores.
 */
namespace ObveZa.Scene.Main
{
    public static class URL
	{
		/// <summary>
		/// All four share one host, port and base path, so moving the server means editing each.
		/// </summary>
		public const string UpdateUserStatus = "http://203.0.113.10:8080/superninjaweb/rest/user/updateUserStatus";
		public const string InsertUserLogin = "http://203.0.113.10:8080/superninjaweb/rest/history/insertUserLogin";
		public const string InsertUserAction = "http://203.0.113.10:8080/superninjaweb/rest/history/insertUserAction";
		public const string InsertUserScore = "http://203.0.113.10:8080/superninjaweb/rest/ranking/insertUserScore";
	}
}
