using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace MideFen.Intergration.Tests
{
    /// <summary>
    /// SEICAPI's three jobs against the stand-in task service.
    /// </summary>
    [Collection("Stub")]
    public class SEICAPITests
    {
        private readonly SEICAPI api = new SEICAPI();

        [Fact]
        public void GetTaskAssigningFiltersAndPages()
        {
            var filters = new Dictionary<string, string> { { "taskTypeName", "เคลมสด" }, { "page", "2" }, { "page_size", "2" } };
            var page = api.GetTaskAssigning(filters, "token");
            Assert.Equal(new[] { "T004" }, page.Tasks.Select(task => task.taskId));
            // Traced: three tasks match and page_size is 2, so the last page is (3+2-1)/2 = 2.
            // Page 2 then has previous 1, and next 0 because page 3 doesn't exist.
            Assert.Equal(new[] { 1, 0, 2, 2, 3 }, new[] { page.previous_page, page.next_page, page.this_page, page.page_size, page.total_record });
        }

        [Fact]
        public void GetTaskAssigningByIDReturnsTaskOrThrowsServiceMessage()
        {
            var task = api.GetTaskAssigningByID("T003", "token");
            Assert.Equal("คง 3456", task.carRegis);
            Assert.Equal(new DateTime(2026, 12, 4, 9, 0, 0), task.scheduleDate);
            // The 404 reply's Message is expected as the exception's message.
            Assert.Equal("Task T999 not found", Assert.Throws<Exception>(() => api.GetTaskAssigningByID("T999", "token")).Message);
        }

        [Fact]
        public void UpdateTaskAssignmentStatusChangesStatus()
        {
            Assert.True(api.UpdateTaskAssignmentStatus("R-5", "T005", "3", "token"));
            Assert.Equal("3", api.GetTaskAssigningByID("T005", "token").taskProcessId);
            Assert.Equal("กรุณาติดต่อผู้ดูแลระบบ", Assert.Throws<Exception>(() => api.UpdateTaskAssignmentStatus("R-5", "T005", "4", "")).Message);
        }
    }
}
