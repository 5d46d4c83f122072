// Stand-in: the map service's distance-matrix and geocoding replies, worked out from places.json.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace MideFen.Stubs
{
    /// <summary>
    /// Stand-in for the map service under /maps/api/: great-circle distances, and reverse geocoding
    /// to the nearest place of places.json within 50 km. A request without a key is denied.
    /// </summary>
    public static class MapService
    {
        private const double EarthRadius = 6371000;
        private const double NearDistance = 50000;

        public static void Map(WebApplication app)
        {
            JsonArray places = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "places.json"))).AsArray();
            app.MapGet("/maps/api/distancematrix/json", (HttpRequest request) =>
            {
                if (string.IsNullOrEmpty(request.Query["key"]))
                {
                    return Results.Json(new JsonObject { ["status"] = "REQUEST_DENIED", ["origin_addresses"] = new JsonArray(), ["destination_addresses"] = new JsonArray(), ["rows"] = new JsonArray() });
                }
                double[] origin = Parse(request.Query["origins"]);
                var destinationAddresses = new JsonArray();
                var elements = new JsonArray();
                foreach (string destination in request.Query["destinations"].ToString().Split('|'))
                {
                    double[] point = Parse(destination);
                    destinationAddresses.Add(Address(places, point, destination));
                    if (origin == null || point == null)
                    {
                        elements.Add(new JsonObject { ["status"] = "NOT_FOUND" });
                        continue;
                    }
                    // Straight-line great-circle metres, whereas Google's Distance Matrix measures
                    // travel along roads, driving by default.
                    int metres = (int)Math.Round(Distance(origin, point));
                    string text = (metres / 1000.0).ToString("0.0", CultureInfo.InvariantCulture) + " km";
                    elements.Add(new JsonObject { ["status"] = "OK", ["distance"] = new JsonObject { ["text"] = text, ["value"] = metres } });
                }
                return Results.Json(new JsonObject
                {
                    ["status"] = "OK",
                    ["origin_addresses"] = new JsonArray(Address(places, origin, request.Query["origins"])),
                    ["destination_addresses"] = destinationAddresses,
                    ["rows"] = new JsonArray(new JsonObject { ["elements"] = elements })
                });
            });
            app.MapGet("/maps/api/geocode/json", (HttpRequest request) =>
            {
                if (string.IsNullOrEmpty(request.Query["key"]))
                {
                    return Results.Json(new JsonObject { ["status"] = "REQUEST_DENIED", ["results"] = new JsonArray() });
                }
                // Every point within 50 km of a place gets that place's whole address; Google's
                // geocoder resolves the address at the point itself.
                JsonNode place = Nearest(places, Parse(request.Query["latlng"]));
                if (place == null)
                {
                    return Results.Json(new JsonObject { ["status"] = "ZERO_RESULTS", ["results"] = new JsonArray() });
                }
                string province = place["province"].ToString();
                JsonObject country = Component("ประเทศไทย", "country", "political");
                JsonObject provinceComponent = Component(province, "administrative_area_level_1", "political");
                JsonArray components;
                JsonArray localityComponents;
                if (province == "กรุงเทพมหานคร")
                {
                    // Bangkok: khwaeng and khet are sublocalities; its locality result holds three
                    // components only.
                    components = new JsonArray(Component(place["tambon"].ToString(), "sublocality_level_2", "sublocality", "political"),
                        Component(place["amphur"].ToString(), "sublocality_level_1", "sublocality", "political"), provinceComponent, country);
                    localityComponents = new JsonArray(Component(province, "locality", "political"), provinceComponent.DeepClone(), country.DeepClone());
                }
                else
                {
                    components = new JsonArray(Component(place["tambon"].ToString(), "locality", "political"),
                        Component(place["amphur"].ToString(), "administrative_area_level_2", "political"), provinceComponent, country);
                    localityComponents = (JsonArray)components.DeepClone();
                }
                return Results.Json(new JsonObject
                {
                    ["status"] = "OK",
                    ["results"] = new JsonArray(Result(place, components, "street_address"), Result(place, localityComponents, "locality", "political"))
                });
            });
        }

        private static JsonObject Result(JsonNode place, JsonArray components, params string[] types)
        {
            return new JsonObject
            {
                ["formatted_address"] = place["address"].ToString(),
                ["geometry"] = new JsonObject { ["location_type"] = "APPROXIMATE", ["location"] = new JsonObject { ["lat"] = place["lat"].DeepClone(), ["lng"] = place["lng"].DeepClone() } },
                ["types"] = new JsonArray(types.Select(type => (JsonNode)type).ToArray()),
                ["address_components"] = components
            };
        }

        private static JsonObject Component(string name, params string[] types)
        {
            return new JsonObject { ["long_name"] = name, ["short_name"] = name, ["types"] = new JsonArray(types.Select(type => (JsonNode)type).ToArray()) };
        }

        /// <summary>
        /// "lat,lng" as two numbers, or null when it isn't a pair of numbers.
        /// </summary>
        private static double[] Parse(string latLng)
        {
            string[] parts = (latLng ?? "").Split(',');
            double lat, lng;
            if (parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lng))
            {
                return new[] { lat, lng };
            }
            return null;
        }

        private static string Address(JsonArray places, double[] point, string asSent)
        {
            JsonNode place = Nearest(places, point);
            return place != null ? place["address"].ToString() : point != null ? asSent : "";
        }

        private static JsonNode Nearest(JsonArray places, double[] point)
        {
            if (point == null)
            {
                return null;
            }
            var nearest = places.Select(place => new { place, metres = Distance(point, new[] { (double)place["lat"], (double)place["lng"] }) })
                .OrderBy(candidate => candidate.metres).First();
            return nearest.metres <= NearDistance ? nearest.place : null;
        }

        /// <summary>
        /// Great-circle distance in metres, by the haversine formula.
        /// </summary>
        private static double Distance(double[] from, double[] to)
        {
            double lat1 = from[0] * Math.PI / 180, lat2 = to[0] * Math.PI / 180;
            double dLat = lat2 - lat1, dLng = (to[1] - from[1]) * Math.PI / 180;
            double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 2 * EarthRadius * Math.Asin(Math.Sqrt(h));
        }
    }
}
