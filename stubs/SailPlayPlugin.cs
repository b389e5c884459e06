// Stand-in for the SailPlay core, which this repository does not hold: it logs what it is handed.
using System;
using System.Collections.Generic;
using Serilog;

namespace SailPlayPlugin
{
    public static class PluginContext
    {
        public static void Initialize()
        {
            Log.Information( "SailPlay core initialized on terminal {TerminalName}",
                Resto.Front.Api.PluginContext.Operations.GetHostTerminal().Name );
        }
    }

    public static class Plugin
    {
        public static void Run( Stack< IDisposable > subscriptions, string projectName, string releaseType, string releaseVersion )
        {
            Log.Information( "SailPlay core started for {ProjectName} {ReleaseVersion} ({ReleaseType})",
                projectName, releaseVersion, releaseType );
            subscriptions.Push( new Subscription() );
        }

        public static void Stop()
        {
            Log.Information( "SailPlay core stopped." );
        }

        sealed class Subscription : IDisposable
        {
            public void Dispose()
            {
                Log.Information( "SailPlay subscription released." );
            }
        }
    }
}
