/*
 * Maps each device parameter a page follows to the handler that decodes it, so a batch from
 * IDeviceConnection.Read can be routed by name. Parameters gives the names to request, and Update
 * feeds the returned values in and then notifies each handler it touched. All handlers are created
 * in the constructor and exposed as typed properties, so pages subscribe to Changed on the
 * property they need.
 */
using System.Collections.Generic;
using System.Linq;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
    /// Holds one handler per device value the pages read, and hands each value read from the
    /// device to its handler.
    /// </summary>
    public class DataManager
    {
        /// <summary>
        /// A handler that takes several names, such as VocSetpoint with its six, appears under each
        /// of them, but each name maps to exactly one handler.
        /// </summary>
        private readonly Dictionary<ParameterNames, RtdbDataHandler> handlers = new Dictionary<ParameterNames, RtdbDataHandler>();

        public DataManager()
        {
            this.AfterHeaterT2Setpoint = Add(new IntRtdbDataHandler(ParameterNames.CurrentAfterHeaterT2SetPoint));
            this.AfterHeaterT3Setpoint = Add(new IntRtdbDataHandler(ParameterNames.CurrentAfterHeaterT3SetPoint));
            this.AfterHeaterT5Setpoint = Add(new IntRtdbDataHandler(ParameterNames.CurrentAfterHeaterT5SetPoint));
            this.RhSetpoint = Add(new UIntRtdbDataHandler(ParameterNames.RhSetpoint));
            // Its constructor supplies the six CO2 and VOC names itself, so no name is passed
            // here.
            this.VocSetpoint = Add(new VocSetpointRtdbDataHandler());
            this.Components = Add(new SystemComponentsRtdbDataHandler(ParameterNames.SystemComponents));
            this.Hac1Components = Add(new ActiveComponetsRtdbDataHandler(ParameterNames.Hac1Components));
            this.FPC = Add(new UIntRtdbDataHandler(ParameterNames.ParamSysFPC));
            this.FPCMonthTime = Add(new UIntRtdbDataHandler(ParameterNames.paramSysFPCMonthTime));
            this.FPCMonthTest = Add(new BoolRtdbDataHandler(ParameterNames.paramSysFPCMonthTest));
            this.SwitchAB = Add(new SwitchAorBRtdbDataHandler(ParameterNames.SwitchAB));
            this.FirmwareVer = Add(new UIntRtdbDataHandler(ParameterNames.FirmwareVersion));
            this.HistoryLogInterval = Add(new UIntRtdbDataHandler(ParameterNames.HistoryLogInterval));
            this.HistoryLogFunc = Add(new UIntRtdbDataHandler(ParameterNames.HistoryLogFunc));
            this.HistoryRecordMask = Add(new UIntRtdbDataHandler(ParameterNames.paramRAM_PlotSignalMask));
            this.SystemNumber = Add(new SystemNumberRtdbDataHandler(ParameterNames.SystemNumber));
            this.SystemTime = Add(new UIntRtdbDataHandler(ParameterNames.SystemTime));
        }

        public IntRtdbDataHandler AfterHeaterT2Setpoint { get; private set; }
        public IntRtdbDataHandler AfterHeaterT3Setpoint { get; private set; }
        public IntRtdbDataHandler AfterHeaterT5Setpoint { get; private set; }
        public UIntRtdbDataHandler RhSetpoint { get; private set; }
        public VocSetpointRtdbDataHandler VocSetpoint { get; private set; }
        public SystemComponentsRtdbDataHandler Components { get; private set; }
        public ActiveComponetsRtdbDataHandler Hac1Components { get; private set; }
        public UIntRtdbDataHandler FPC { get; private set; }
        public UIntRtdbDataHandler FPCMonthTime { get; private set; }
        public BoolRtdbDataHandler FPCMonthTest { get; private set; }
        public SwitchAorBRtdbDataHandler SwitchAB { get; private set; }
        public UIntRtdbDataHandler FirmwareVer { get; private set; }
        public UIntRtdbDataHandler HistoryLogInterval { get; private set; }
        public UIntRtdbDataHandler HistoryLogFunc { get; private set; }
        public UIntRtdbDataHandler HistoryRecordMask { get; private set; }
        public SystemNumberRtdbDataHandler SystemNumber { get; private set; }

        /// <summary>
        /// The device clock, in unix seconds.
        /// </summary>
        public UIntRtdbDataHandler SystemTime { get; private set; }

        /// <summary>
        /// Every parameter a handler takes.
        /// </summary>
        public IEnumerable<ParameterNames> Parameters
        {
            // Returns 22 names in all, VocSetpoint contributing six; the array is a fresh snapshot
            // taken on each get.
            get { return this.handlers.Keys.ToArray(); }
        }

        /// <summary>
        /// Gives each value to its handler, passing over names no handler takes, then raises
        /// Changed once on each handler that got a value.
        /// </summary>
        public void Update(IEnumerable<ParameterRawData> data)
        {
            // Collecting the touched handlers first means Changed fires only after the whole batch
            // is stored. A read returning CO2Ppm1Unit and VocPpm2External sets both on VocSetpoint
            // and then raises its Changed once, so a listener never sees half an update.
            var changed = new List<RtdbDataHandler>();
            foreach (var item in data)
            {
                RtdbDataHandler handler;
                // Names without a handler, such as paramHAL_InSignalMask or the HVD_ names, are
                // skipped without error.
                if (this.handlers.TryGetValue(item.Name, out handler))
                {
                    handler.SetRaw(item.Name, item.Data);
                    if (!changed.Contains(handler))
                    {
                        changed.Add(handler);
                    }
                }
            }
            foreach (var handler in changed)
            {
                handler.RaiseChanged();
            }
        }

        /// <summary>
        /// Registers the handler under each of its names and returns it with its own type for the
        /// typed property. Dictionary.Add throws ArgumentException on a name already taken, so two
        /// handlers cannot claim the same parameter, and one handler cannot claim both
        /// HistoryLogInterval and its alias paramSysHisLogIntv.
        /// </summary>
        private T Add<T>(T handler) where T : RtdbDataHandler
        {
            foreach (var name in handler.Names)
            {
                this.handlers.Add(name, handler);
            }
            return handler;
        }
    }
}
