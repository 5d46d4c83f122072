namespace MideFen.DataAccess.Entity
{
    /// <summary>
    /// The car of an assignment; no member of it is read by this library.
    /// </summary>
    public class CarInfo
    {
    }

    /// <summary>
    /// The Na part of an assignment; no member of it is read by this library.
    /// </summary>
    public class Na
    {
    }

    /// <summary>
    /// A picture of an assignment; no member of it is read by this library.
    /// </summary>
    public class TaskPicture
    {
    }

    /// <summary>
    /// One step of an assignment's process log; no member of it is read by this library.
    /// </summary>
    public class TaskProcessLog
    {
    }
}
