using System;
using System.Collections.Generic;
using System.Linq;
using MideFen.Intergration;

namespace MideFen.Example
{
    /// <summary>
    /// Calls the library against the stand-in started by `dotnet run --project stubs`.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var seic = new SEICAPI();
            var page = seic.GetTaskAssigning(new Dictionary<string, string> { { "page_size", "3" } }, "example-token");
            Console.WriteLine("Tasks listed: page " + page.this_page + ", " + page.Tasks.Count + " of " + page.total_record);
            foreach (var listed in page.Tasks)
            {
                Console.WriteLine("  " + listed.taskId + " " + listed.taskTypeName + " " + listed.carRegis + " status " + listed.taskProcessId);
            }
            var task = seic.GetTaskAssigningByID("T002", "example-token");
            Console.WriteLine("Task fetched: " + task.taskId + " " + task.taskProcessName + " status " + task.taskProcessId);
            seic.UpdateTaskAssignmentStatus("REF-0002", "T002", "3", "example-token");
            // task still holds the status read before the update; only the fresh fetch on this
            // line shows the new one.
            Console.WriteLine("Status changed: " + task.taskId + " now " + seic.GetTaskAssigningByID("T002", "example-token").taskProcessId);

            var bangkok = new MapGoogleAPI.LatLng { Lat = "13.7445", Lng = "100.5400" };
            var destinations = new List<MapGoogleAPI.LatLng> { new MapGoogleAPI.LatLng { Lat = "18.7877", Lng = "98.9931" }, new MapGoogleAPI.LatLng { Lat = "7.8804", Lng = "98.3923" } };
            var distances = MapGoogleAPI.GetDistance(new MapGoogleAPI.DistanceRequest { OriginLatLng = bangkok, DestinationLatLng = destinations });
            Console.WriteLine("Distances: " + string.Join(", ", distances.Distances.Select(distance => distance.text)));
            var amphur = MapGoogleAPI.GetAmphur(new MapGoogleAPI.AmphurRequest { Lat = "13.75", Lng = "100.54" });
            Console.WriteLine("Amphur: " + amphur.AmphurName + ", district: " + amphur.DistrictName);
            var district = MapGoogleAPI.GetAmphurByAdministrativeAreaLevel2(new MapGoogleAPI.AmphurRequest { Lat = "18.79", Lng = "98.99" });
            Console.WriteLine("Amphur: " + district.AmphurName + ", district: " + district.DistrictName);
            Console.WriteLine("Province: " + MapGoogleAPI.GetProvince(new MapGoogleAPI.ProvinceRequest { Lat = "16.43", Lng = "102.82" }).ProvinceName);
        }
    }
}
