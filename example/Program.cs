using System;
using System.Collections.Generic;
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
            Console.WriteLine("Status changed: " + task.taskId + " now " + seic.GetTaskAssigningByID("T002", "example-token").taskProcessId);
        }
    }
}
