// Stand-in: the task service, whose tasks come from tasks.json and are held in memory.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace MideFen.Stubs
{
    /// <summary>
    /// Stand-in for the task service under /seic: lists, fetches and updates the tasks of tasks.json.
    /// Every request needs a bearer token, else it gets HTTP 401.
    /// </summary>
    public static class TaskService
    {
        public static void Map(WebApplication app)
        {
            JsonArray tasks = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "tasks.json"))).AsArray();
            var group = app.MapGroup("/seic/tasks/assignments");
            group.AddEndpointFilter(async (context, next) =>
            {
                string authorization = context.HttpContext.Request.Headers.Authorization.ToString();
                if (!authorization.StartsWith("Bearer ") || authorization.Substring(7).Trim() == "")
                {
                    return Results.StatusCode(401);
                }
                return await next(context);
            });
            group.MapGet("", (HttpRequest request) =>
            {
                lock (tasks)
                {
                    return List(tasks, request.Query);
                }
            });
            group.MapGet("/{id}", (string id) =>
            {
                lock (tasks)
                {
                    JsonNode task = Find(tasks, id);
                    return task == null ? NotFound(id) : Reply("200", "", task.DeepClone());
                }
            });
            group.MapPost("/{id}/status", (string id, JsonObject body) =>
            {
                lock (tasks)
                {
                    JsonNode task = Find(tasks, id);
                    if (task == null)
                    {
                        return NotFound(id);
                    }
                    if (string.IsNullOrEmpty(body["claim_di_bike_task_ref"]?.ToString()))
                    {
                        return Reply("400", "claim_di_bike_task_ref is required", null);
                    }
                    task["taskProcessId"] = body["status"]?.ToString();
                    return Reply("200", "", null);
                }
            });
        }

        /// <summary>
        /// page and page_size page the list (1 and 10 when absent); any other parameter keeps only the
        /// tasks whose field of that name equals its value. A page that doesn't exist is 0.
        /// </summary>
        private static IResult List(JsonArray tasks, IQueryCollection query)
        {
            int page = query.ContainsKey("page") ? int.Parse(query["page"]) : 1;
            int pageSize = query.ContainsKey("page_size") ? int.Parse(query["page_size"]) : 10;
            var matches = tasks.Where(task => query.All(parameter => parameter.Key == "page" || parameter.Key == "page_size"
                || task[parameter.Key]?.ToString() == parameter.Value)).ToList();
            int lastPage = (matches.Count + pageSize - 1) / pageSize;
            Func<int, int> existing = number => number >= 1 && number <= lastPage ? number : 0;
            var result = new JsonObject
            {
                ["previous_page"] = existing(page - 1),
                ["next_page"] = existing(page + 1),
                ["this_page"] = page,
                ["page_size"] = pageSize,
                ["total_record"] = matches.Count,
                ["tasks_list"] = new JsonArray(matches.Skip((page - 1) * pageSize).Take(pageSize).Select(task => task.DeepClone()).ToArray())
            };
            return Reply("200", "", result);
        }

        private static JsonNode Find(JsonArray tasks, string id)
        {
            return tasks.FirstOrDefault(task => task["taskId"]?.ToString() == id);
        }

        private static IResult NotFound(string id)
        {
            return Reply("404", "Task " + id + " not found", null);
        }

        private static IResult Reply(string statusCode, string message, JsonNode result)
        {
            return Results.Json(new JsonObject { ["StatusCode"] = statusCode, ["Message"] = message, ["Result"] = result });
        }
    }
}
