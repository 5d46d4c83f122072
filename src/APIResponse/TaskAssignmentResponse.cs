/*
 * Shapes the paged task-assignment data that SEICAPI deserializes from the service's response
 * envelope. TaskAssignmentResponse carries the page position, page size, total record count and
 * the task list. Each TaskAssignment carries one task's dates, informer contacts, schedule
 * location codes and names, and its nested car, picture and process-log data.
 */
using MideFen.DataAccess.Entity;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MideFen.Intergration.APIResponse
{
    /// <summary>
    /// Json.NET and DataContractSerializer both honor these attributes, so only the marked members
    /// are mapped and Tasks is read from the tasks_list key.
    /// </summary>
    [DataContractAttribute]
    public class TaskAssignmentResponse
    {
        [DataMemberAttribute(Name = "previous_page")]
        public int previous_page { get; set; }
        [DataMemberAttribute(Name = "next_page")]
        public int next_page { get; set; }
        [DataMemberAttribute(Name = "this_page")]
        public int this_page { get; set; }
        [DataMemberAttribute(Name = "page_size")]
        public int page_size { get; set; }
        [DataMemberAttribute(Name = "total_record")]
        public int total_record { get; set; }
        [DataMemberAttribute(Name = "tasks_list")]
        public List<TaskAssignment> Tasks { get; set; }
    }

    /// <summary>
    /// Has no contract attributes, so Json.NET maps JSON keys to these property names directly,
    /// matching them case-insensitively.
    /// </summary>
    public class TaskAssignment
    {
        /// <summary>
        /// Nullable so that an absent or null JSON value stays null instead of becoming an empty
        /// Guid or a default date.
        /// </summary>
        public Nullable<Guid> taskOwnerId { get; set; }
        public Nullable<DateTime> createDate { get; set; }
        public Nullable<DateTime> endDate { get; set; }
        public Nullable<DateTime> scheduleDate { get; set; }
        public string carRegis { get; set; }
        public string createBy { get; set; }
        public string inSurerId { get; set; }
        public string InformerName { get; set; }
        public string InformerTel { get; set; }
        public string InformerTel2 { get; set; }
        public string scheduleAmphurCode { get; set; }
        public string scheduleDistrictCode { get; set; }
        public string ScheduleProvinceName { get; set; }
        public string ScheduleAmphurName { get; set; }
        public string ScheduleDistrictName { get; set; }
        public string scheduleLatitude { get; set; }
        public string scheduleLongitude { get; set; }
        public string carRegisProvince { get; set; }
        public string schedulePlance { get; set; }
        public string scheduleProvinceCode { get; set; }
        public string taskId { get; set; }
        public string taskTypeId { get; set; }
        public string taskTypeName { get; set; }
        public string taskProcessId { get; set; }
        public string taskProcessName { get; set; }
        /// <summary>
        /// Plain ints: a missing value deserializes as 0.
        /// </summary>
        public int inSurerDepartment { get; set; }
        public int notifyId { get; set; }
        public int taskActionId { get; set; }
        public CarInfo CarInfo { get; set; }
        public Na Na { get; set; }
        public List<TaskPicture> TaskPicture { get; set; }
        public List<TaskProcessLog> TaskProcessLogs { get; set; }
    }
}
