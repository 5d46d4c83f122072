/*
 * Wraps three calls to the task-assignment endpoints of the service at Configurator.SEICAPI:
 * listing assignments with filters, fetching one by id, and posting a status change. Each call
 * creates an ApiHttpProcessor with the caller's token and builds the URL with ApiUrlHelper. It
 * then unwraps a BaseResult envelope whose own StatusCode must be the string "200". Failures
 * surface as exceptions, not as return values.
 */
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Intergration.APIResponse;
using MideFen.Library;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;

namespace MideFen.Intergration
{
    public class SEICAPI
    {
        /// <summary>
        /// Captured from Configurator.SEICAPI when the instance is constructed; every method builds
        /// its URL from this value.
        /// </summary>
        private string apiUrl = Configurator.SEICAPI;
       
        /// <summary>
        /// Each filter pair is appended to the URL as a query-string parameter in dictionary
        /// enumeration order; a null dictionary sends the request with no parameters. When the HTTP
        /// status is OK but the body is empty, an empty TaskAssignmentResponse is returned.
        /// </summary>
        public TaskAssignmentResponse GetTaskAssigning(Dictionary<string,string> filters, string token)
        {
            TaskAssignmentResponse result = new TaskAssignmentResponse();
            var httpProcessor = new ApiHttpProcessor(token);
            var url = ApiUrlHelper.AppendUrlAsPath(apiUrl, "/tasks/assignments");
            if (filters != null)
            {
                foreach (KeyValuePair<string, string> data in filters)
                {
                    url = ApiUrlHelper.AppendUrlAsQueryString(url, data.Key, data.Value);
                }
            }
            ApiResponse httpResult = httpProcessor.ExecuteGET(url);
            if (httpResult.StatusCode == HttpStatusCode.OK)
            {
                if (!string.IsNullOrEmpty(httpResult.ResponseContent))
                {
                    BaseResult<TaskAssignmentResponse> obResult = JsonConvert.DeserializeObject<BaseResult<TaskAssignmentResponse>>(httpResult.ResponseContent);
                    // The envelope's StatusCode is a string checked separately from the HTTP
                    // status; a mismatch surfaces the service's own Message as the exception text.
                    if (obResult.StatusCode != "200")
                    {
                        throw new Exception(obResult.Message);
                    }
                    else
                    {
                        result = obResult.Result;
                    }
                }
            }
            else
            {
                // Any HTTP status other than 200 OK throws with a fixed message and discards the
                // response content.
                throw new Exception("กรุณาติดต่อผู้ดูแลระบบ");
            }
            return result;
        }


        /// <summary>
        /// The id becomes a path segment after /tasks/assignments. On OK with an empty body, a
        /// blank TaskAssignment is returned instead of null.
        /// </summary>
        public TaskAssignment GetTaskAssigningByID(string telnefen_task_id, string token)
        {
            TaskAssignment result = new TaskAssignment();
            var httpProcessor = new ApiHttpProcessor(token);
            var url = ApiUrlHelper.AppendUrlAsPath(apiUrl, "/tasks/assignments");
            url = ApiUrlHelper.AppendUrlAsPath(url, telnefen_task_id);
            ApiResponse httpResult = httpProcessor.ExecuteGET(url);
            if (httpResult.StatusCode == HttpStatusCode.OK)
            {
                if (!string.IsNullOrEmpty(httpResult.ResponseContent))
                {
                    BaseResult<TaskAssignment> obResult = JsonConvert.DeserializeObject<BaseResult<TaskAssignment>>(httpResult.ResponseContent);
                    if (obResult.StatusCode != "200")
                    {
                        throw new Exception(obResult.Message);
                    }
                    else
                    {
                        result = obResult.Result;
                    }
                }
            }
            else
            {
                throw new Exception("กรุณาติดต่อผู้ดูแลระบบ");
            }
            return result;
        }

        /// <summary>
        /// POSTs a JSON body to /tasks/assignments/{id}/status and returns true when nothing
        /// throws; it never returns false.
        /// </summary>
        public bool UpdateTaskAssignmentStatus(string claim_di_bike_task_ref, string telnefen_task_id, string status, string token)
        {
            var httpProcessor = new ApiHttpProcessor(token);
            var url = ApiUrlHelper.AppendUrlAsPath(apiUrl, "/tasks/assignments");
            url = ApiUrlHelper.AppendUrlAsPath(url, telnefen_task_id);
            url = ApiUrlHelper.AppendUrlAsPath(url, "/status");
            // The anonymous type takes its property names from the parameters, so the body is
            // {"claim_di_bike_task_ref":...,"status":...}.
            object record = new { claim_di_bike_task_ref, status };
            string objectModeInJson = JsonConvert.SerializeObject(record);

            ApiResponse httpResult = httpProcessor.ExecutePOST(url, new StringContent(objectModeInJson, System.Text.Encoding.UTF8, "application/json"), new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            if (httpResult.StatusCode == HttpStatusCode.OK)
            {
                if (!string.IsNullOrEmpty(httpResult.ResponseContent))
                {
                    // Only the envelope status is checked; the string Result is not read.
                    BaseResult<string> obResult = JsonConvert.DeserializeObject<BaseResult<string>>(httpResult.ResponseContent);
                    if (obResult.StatusCode != "200")
                    {
                        throw new Exception(obResult.Message);
                    }
                }
            }
            else
            {
                throw new Exception("กรุณาติดต่อผู้ดูแลระบบ");
            }
            return true;
        }
    }
}
