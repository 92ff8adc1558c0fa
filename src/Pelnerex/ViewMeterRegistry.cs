using System.Collections.Generic;
using System.Linq;
using Dratavia.BRABEVIO.Data;
using Dratavia.BRABEVIO.DocView;
using Dratavia.BRABEVIO.LxControls;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The meters the views of one device chain show. Views register and report the meters they
    /// can see; the chain asks the device for MeterSet, hands each value to SetMeterValue (from
    /// any thread) and calls MetersReceived, which sends MetersUpdated to the views. A view passes
    /// its notifications to OnNotify, which puts the values into its meters on the UI thread.
    /// </summary>
    public class ViewMeterRegistry
    {
        private readonly object sync = new object();
        private Dictionary<IView, List<LxLEDMeter>> viewMeters = new Dictionary<IView, List<LxLEDMeter>>();
        private Dictionary<(IAttributeStore, string), float> values = new Dictionary<(IAttributeStore, string), float>();

        public void ViewCreate(IView view)
        {
            UpdateMeterSet(view, new List<LxLEDMeter>());
        }

        public void ViewDestroy(IView view)
        {
            lock (sync)
            {
                viewMeters.Remove(view);
            }
        }

        public void UpdateMeterSet(IView view, List<LxLEDMeter> meterSet)
        {
            lock (sync)
            {
                viewMeters[view] = meterSet;
            }
        }

        /// <summary>
        /// Each meter some view shows, once: the channel's attribute store and the meter name.
        /// </summary>
        public List<(IAttributeStore Channel, string Meter)> MeterSet
        {
            get
            {
                lock (sync)
                {
                    return viewMeters.Values.SelectMany(m => m).Select(m => (m.AttributeStore, m.MeterName)).Distinct().ToList();
                }
            }
        }

        public void SetMeterValue(IAttributeStore channel, string meter, float value)
        {
            lock (sync)
            {
                values[(channel, meter)] = value;
            }
        }

        public void MetersReceived()
        {
            List<IView> views;
            lock (sync)
            {
                views = new List<IView>(viewMeters.Keys);
            }
            foreach (IView view in views)
            {
                view.SendNotify(view.Document, NotificationMessage.MetersUpdated, DocViewNotification.EmptyParameters);
            }
        }

        public void OnNotify(IView view, INotification notification)
        {
            if (notification.Message != NotificationMessage.MetersUpdated)
                return;
            lock (sync)
            {
                List<LxLEDMeter> meters;
                if (!viewMeters.TryGetValue(view, out meters))
                    return;
                foreach (LxLEDMeter meter in meters)
                {
                    float value;
                    if (values.TryGetValue((meter.AttributeStore, meter.MeterName), out value))
                        meter.Value = value;
                }
            }
        }
    }
}
