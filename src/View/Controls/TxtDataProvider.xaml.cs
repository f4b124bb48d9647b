/*
 * Completes each query synchronously with one text resource, so XAML can bind to it; if reading
 * the resource throws, the exception goes to OnQueryFinished with no data.
 */
using System;
using System.Windows.Data;
using Valbetra.Dornezo.Configurator.Properties;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    public class TxtDataProvider : DataSourceProvider
    {
        public string Uri
        { get; set; }

        protected override void BeginQuery()
        {
            try
            {
                OnQueryFinished(Resources.Input_PC_Tool);
            }
            catch (Exception ex)
            {
                OnQueryFinished(null, ex, null, null);
            }
        }
    }
}
