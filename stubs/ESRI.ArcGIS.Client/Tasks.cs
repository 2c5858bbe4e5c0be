// Stand-in for ArcGIS Runtime for WPF (ESRI.ArcGIS.Client.Tasks): identify and query tasks.
// Not the real library. A query to a server address (http or https) asks that server's REST
// endpoint; the local map service is not rebuilt, so tasks on it complete on the dispatcher, as
// the real ones do, with no features.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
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
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => OnExecuteCompleted(args)));
        }

        protected void OnExecuteCompleted(TArgs args)
        {
            if (ExecuteCompleted != null)
                ExecuteCompleted(this, args);
        }

        protected void OnFailed(Exception error)
        {
            if (Failed != null)
                Failed(this, new TaskFailedEventArgs(error));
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
            // In this stub the parameters are ignored and every identify completes with an empty
            // result list; ArcGIS Runtime instead sends the identify request to the service at Url
            // and returns the features it finds.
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

        /// <summary>
        /// Sends the query with the token and f=json to {Url}/query and raises ExecuteCompleted
        /// with the answer's features, or Failed, on the calling dispatcher.
        /// </summary>
        public void ExecuteAsync(Query query)
        {
            // A Url that is not http or https gets an empty feature set here, with no request
            // sent; ArcGIS Runtime sends the query to the service the Url names.
            if (!Url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !Url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Complete(new QueryEventArgs(new FeatureSet()));
                return;
            }

            var address = string.Format("{0}/query?where={1}&outFields={2}&returnGeometry={3}&token={4}&f=json", Url,
                Uri.EscapeDataString(query.Where ?? ""), Uri.EscapeDataString(string.Join(",", query.OutFields)),
                query.ReturnGeometry ? "true" : "false", Uri.EscapeDataString(Token ?? ""));
            var dispatcher = Dispatcher.CurrentDispatcher;
            var client = new WebClient { Encoding = Encoding.UTF8 };
            client.DownloadStringCompleted += (sender, e) => dispatcher.BeginInvoke(new Action(() =>
            {
                client.Dispose();
                FeatureSet featureSet;
                try
                {
                    if (e.Error != null)
                        throw e.Error;
                    featureSet = ReadFeatureSet(e.Result);
                }
                catch (Exception error)
                {
                    OnFailed(error);
                    return;
                }
                OnExecuteCompleted(new QueryEventArgs(featureSet));
            }));
            client.DownloadStringAsync(new Uri(address));
        }

        /// <summary>
        /// The feature set of an ArcGIS REST JSON answer: point and polyline geometries in the
        /// answer's spatial reference, attributes typed by the answer's fields.
        /// </summary>
        private static FeatureSet ReadFeatureSet(string json)
        {
            var answer = (Dictionary<string, object>) new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.DeserializeObject(json);
            if (answer.ContainsKey("error"))
            {
                var error = (Dictionary<string, object>) answer["error"];
                throw new WebException(string.Format("{0}: {1}", error["code"], error["message"]));
            }

            var featureSet = new FeatureSet
            {
                GeometryType = (GeometryType) Enum.Parse(typeof(GeometryType), ((string) answer["geometryType"]).Replace("esriGeometry", ""), true)
            };
            var spatialReference = new SpatialReference(Convert.ToInt32(((Dictionary<string, object>) answer["spatialReference"])["wkid"]));
            var fieldTypes = ((object[]) answer["fields"]).Cast<Dictionary<string, object>>().ToDictionary(f => (string) f["name"], f => (string) f["type"]);
            foreach (Dictionary<string, object> feature in (object[]) answer["features"])
            {
                var graphic = new Graphic { Geometry = ReadGeometry((Dictionary<string, object>) feature["geometry"], spatialReference) };
                foreach (var attribute in (Dictionary<string, object>) feature["attributes"])
                {
                    string type;
                    graphic.Attributes.Add(attribute.Key, fieldTypes.TryGetValue(attribute.Key, out type) ? ReadValue(attribute.Value, type) : attribute.Value);
                }
                featureSet.Features.Add(graphic);
            }
            return featureSet;
        }

        private static Geometry.Geometry ReadGeometry(Dictionary<string, object> geometry, SpatialReference spatialReference)
        {
            if (geometry.ContainsKey("paths"))
            {
                var polyline = new Polyline { SpatialReference = spatialReference };
                foreach (object[] path in (object[]) geometry["paths"])
                {
                    var points = new PointCollection();
                    foreach (object[] point in path)
                        points.Add(new MapPoint(Convert.ToDouble(point[0]), Convert.ToDouble(point[1])) { SpatialReference = spatialReference });
                    polyline.Paths.Add(points);
                }
                return polyline;
            }
            // This stub reads only polylines (paths) and points (x and y), and treats every other
            // geometry as a point; ArcGIS Runtime also reads polygons (rings), multipoints and
            // envelopes.
            return new MapPoint(Convert.ToDouble(geometry["x"]), Convert.ToDouble(geometry["y"])) { SpatialReference = spatialReference };
        }

        /// <summary>
        /// Dates (epoch milliseconds) become local DateTimes, small integers short, integers int.
        /// </summary>
        private static object ReadValue(object value, string fieldType)
        {
            if (value == null)
                return null;
            switch (fieldType)
            {
                case "esriFieldTypeDate":
                    return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(Convert.ToInt64(value)).ToLocalTime();
                case "esriFieldTypeSmallInteger":
                    return Convert.ToInt16(value);
                case "esriFieldTypeInteger":
                    return Convert.ToInt32(value);
                default:
                    return value;
            }
        }
    }
}
