// Replacement for Sentry.Serilog (not served): a Serilog sink that hands on to the Sentry SDK.
using System;
using Sentry;
using Sentry.Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    public class SentrySerilogOptions : SentryOptions
    {
        public LogEventLevel MinimumBreadcrumbLevel { get; set; }

        /// <summary>
        /// Unless set, both levels stay at Verbose here, so every log event is sent to Sentry as an
        /// event; Sentry.Serilog defaults them to Information and Error.
        /// </summary>
        public LogEventLevel MinimumEventLevel { get; set; }
    }

    public sealed class SentrySink : ILogEventSink, IDisposable
    {
        readonly SentrySerilogOptions options;
        readonly IDisposable sdk;

        public SentrySink( SentrySerilogOptions options )
        {
            this.options = options;
            sdk = SentrySdk.Init( options );
        }

        public void Emit( LogEvent logEvent )
        {
            if( logEvent.Level >= options.MinimumEventLevel )
                SentrySdk.CaptureEvent( new SentryEvent( logEvent.Exception )
                {
                    Message = logEvent.RenderMessage(),
                    Level = (SentryLevel)Math.Max( 0, logEvent.Level - LogEventLevel.Debug )
                } );
            else if( logEvent.Level >= options.MinimumBreadcrumbLevel )
                SentrySdk.AddBreadcrumb( logEvent.RenderMessage() );
        }

        public void Dispose()
        {
            sdk.Dispose();
        }
    }
}

namespace Serilog
{
    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry( this LoggerSinkConfiguration loggerConfiguration,
            Action< SentrySerilogOptions > configure )
        {
            var options = new SentrySerilogOptions();
            configure( options );
            return loggerConfiguration.Sink( new SentrySink( options ) );
        }
    }
}
