/*
 * Plain data holders for one faculty member's page: ItemCollections carries profile text plus a
 * nested link, office-hours calendar and course. Each of these is created when the object is
 * built, so none of them starts out null. CoursesObject nests its own link the same way.
 */
namespace HttpMathSciHandler
{
    /// <summary>
    /// Collection class for user attributes e.g. links,first name, 
    /// last name, etc.
    /// </summary>
    public class ItemCollections
    {
        public string FullName;
        public string Email;
        public string Extension;
        public string Location;
        public string Education;
        public string Picture;
        public LinksObject Links = new LinksObject();
        public CalendarObject OfficeHours = new CalendarObject();
        public CoursesObject Courses = new CoursesObject();
    }
    public class CoursesObject
    {
        public string CourseTitle;
        public string Syllabus;
        public string Philosophy;
        public LinksObject CourseLinks= new LinksObject();
    }
    public class LinksObject
    {
        public string Url;
        public string UrlLabel;
    }
    public class TableCollections
    {
        /// <summary>
        /// Declared inside TableCollections, so it is referenced as TableCollections.TableNames.
        /// </summary>
        public enum TableNames
        {
            USERS,
            Courses
        }
    }
    public class CalendarObject
    {
        public string Monday;
        public string Tuesday;
        public string Wednesday;
        public string Thursday;
        public string Friday;
        public string Saturday;
        public string Sunday;
    }
}
