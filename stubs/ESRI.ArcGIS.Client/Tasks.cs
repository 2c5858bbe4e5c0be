// Stand-in for ArcGIS Runtime for WPF (ESRI.ArcGIS.Client.Tasks): identify and query tasks.
// Not the real library: there is no map server behind them, so each task completes on the
// dispatcher, as the real one does, with no features.
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using ESRI.ArcGIS.Client.Geometry;

namespace ESRI.ArcGIS.Client.Tasks
{
    public enum LayerOption
    {
        top,
        visible,
        all
    }

    public enum GeometryType
    {
        Point,
        MultiPoint,
        Polyline,
        Polygon,
        Envelope
    }

    public class TaskFailedEventArgs : EventArgs
    {
        public TaskFailedEventArgs(Exception error)
        {
            Error = error;
        }

        public Exception Error { get; private set; }
    }

    public abstract class TaskBase<TArgs>
    {
        public string Url { get; set; }

        public event EventHandler<TArgs> ExecuteCompleted;

        public event EventHandler<TaskFailedEventArgs> Failed;

        protected void Complete(TArgs args)
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
            {
                if (ExecuteCompleted != null)
                    ExecuteCompleted(this, args);
            }));
        }
    }

    public class IdentifyParameters
    {
        public IdentifyParameters()
        {
            LayerIds = new List<int>();
        }

        public Geometry.Geometry Geometry { get; set; }

        public Envelope MapExtent { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public LayerOption LayerOption { get; set; }

        public int Tolerance { get; set; }

        public SpatialReference SpatialReference { get; set; }

        public List<int> LayerIds { get; private set; }
    }

    public class IdentifyResult
    {
        public Graphic Feature { get; set; }
    }

    public class IdentifyEventArgs : EventArgs
    {
        public IdentifyEventArgs(List<IdentifyResult> results)
        {
            IdentifyResults = results;
        }

        public List<IdentifyResult> IdentifyResults { get; private set; }
    }

    public class IdentifyTask : TaskBase<IdentifyEventArgs>
    {
        public void ExecuteAsync(IdentifyParameters parameters)
        {
            Complete(new IdentifyEventArgs(new List<IdentifyResult>()));
        }
    }

    public class Query
    {
        public Query()
        {
            OutFields = new List<string>();
        }

        public bool ReturnGeometry { get; set; }

        public string Where { get; set; }

        public List<string> OutFields { get; private set; }
    }

    public class FeatureSet
    {
        public FeatureSet()
        {
            Features = new List<Graphic>();
        }

        public List<Graphic> Features { get; private set; }

        public GeometryType GeometryType { get; set; }
    }

    public class QueryEventArgs : EventArgs
    {
        public QueryEventArgs(FeatureSet featureSet)
        {
            FeatureSet = featureSet;
        }

        public FeatureSet FeatureSet { get; private set; }
    }

    public class QueryTask : TaskBase<QueryEventArgs>
    {
        public string Token { get; set; }

        public void ExecuteAsync(Query query)
        {
            Complete(new QueryEventArgs(new FeatureSet()));
        }
    }
}
