/*
 * Compile-time constants: the license module id read by the attribute on EntryPoint, plus the log
 * endpoints and the project, source and release tags put on log events.
 */
namespace Plugin
{
	public static class Consts
	{
		public const int PluginLicenseModuleId = 21016318;
		public const string SentryDsn = "https://<sentry-key>@sentry.example/15";
		public const string ElkUrl = "https://logs.example";
		public const string ReleaseVersion = "7.4.14";
		public const string ReleaseType = "dev";
		public const string ProjectName = "iiko-sailplay";
		public const string SourceName = "plugin";
		public const string PluginName = "SailPlayPlugin";
	}
}
