/*
 * Opens an Access database through the Jet OLE DB provider and offers read queries for users,
 * their page links, courses, course links and office hours, plus one update. Every read method
 * opens its own connection through DatabaseConnect. Each returns a live reader created with
 * CommandBehavior.CloseConnection, so the caller owns that reader, and closing it closes the
 * connection. UpdateUserData instead closes its connection itself in a finally block. Any
 * exception is caught and rethrown to the caller.
 */
using System;
using System.Data.OleDb;

namespace HttpMathSciHandler
{
    public class ODAHelper
    {
        /// <summary>
        /// Path used as the Jet Data Source; a constructor sets it once and DatabaseConnect reads
        /// it.
        /// </summary>
        private string DBLocation;
        public ODAHelper()
        {
             DBLocation ="/Info/data.mdb";
        }  
         public ODAHelper(string DBPath)
        {
             DBLocation = DBPath;
        }
        public OleDbConnection DatabaseConnect()
        {
        
        try{
        string DBconnect ;
            OleDbConnection DBCon;
            // With the default constructor this becomes "Provider = Microsoft.Jet.OleDB.4.0;Data
            // Source =/Info/data.mdb". The connection is opened before it is returned, so callers
            // get an open connection they must close.
            DBconnect = "Provider = Microsoft.Jet.OleDB.4.0;Data Source ="+ DBLocation;
            DBCon =new OleDbConnection(DBconnect);
            DBCon.Open();
            return DBCon; //Database is connected

         }catch(Exception ex)
         {
            throw ex;
         }
        
        }
    
    //Public Methods to Retrive Data From Access
    //Returns A RecordSet
     public OleDbDataReader GetUserData(string conditionstatement)
   {
        // A null or empty condition leaves the query unfiltered and returns every users row. Any
        // other text is appended after WHERE as-is, e.g. "userpk=3" gives "... from users WHERE
        // userpk=3".
        if (conditionstatement == "" ||  conditionstatement== null) 
           conditionstatement="";
        else
           conditionstatement=" WHERE " + conditionstatement;
     
     try{
             OleDbConnection DBCon = DatabaseConnect();
             OleDbDataReader MySqlQueryOutPut;  
             OleDbCommand MySqlQuery = new OleDbCommand("select userpk,userid,fullname,fname,lname, prefix,email,extension,location,education,imagelocation,haspagelink,OfficeHrs,hascourse from users " + conditionstatement ,DBCon);
             MySqlQueryOutPut = MySqlQuery.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
             return MySqlQueryOutPut;
         }catch(Exception ex){
             throw ex; 
         }
    }
    
    public OleDbDataReader GetUserLinks(string userid)
   {
     try{
  
         // A null or empty id is replaced with the literal "***", so a non-null value is always
         // bound to the parameter.
         if (userid== null || userid == "") userid="***";
         OleDbConnection DBCon = DatabaseConnect();
         OleDbDataReader MySqlQueryOutPut;  
         OleDbCommand MySqlQuery = new OleDbCommand("select pagelinks.LinkPK, pagelinks.LinkID, pagelinks.Description,pagelinks.Link from pagelinks inner join users on pagelinks.userpk=users.userpk where users.userid=?" ,DBCon);
         // OLE DB binds ? placeholders by position, not by name, so the order of the AddWithValue
         // calls must match the order of the placeholders.
         MySqlQuery.Parameters.AddWithValue("@userid", userid);
         MySqlQueryOutPut = MySqlQuery.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
         return MySqlQueryOutPut;
     }catch(Exception ex) {
         throw ex;
     }

   }
   
   public OleDbDataReader  GetCourseData(string userid,string courseid)
   {
       try{
       
         if (userid== null || userid == "") userid="***";
          if (courseid== null || courseid == "") courseid="***";
         OleDbConnection DBCon = DatabaseConnect();
         OleDbDataReader MySqlQueryOutPut;  
         OleDbCommand       MySqlQuery = new OleDbCommand("select courses.coursePK, courses.courseID, courses.coursetitle,courses.location,courses.philosophy,courses.MeetingDateTime from courses where courses.userid=? and  courses.courseid=?",DBCon);
         MySqlQuery.Parameters.AddWithValue("@userid", userid);
         // Added second to match the second ? (courseid); swapping the two calls would swap the
         // filters.
         MySqlQuery.Parameters.AddWithValue("@courseid", courseid);
         MySqlQueryOutPut = MySqlQuery.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
         return MySqlQueryOutPut;
       }catch(Exception ex)
       {
          throw  ex;
       }
   }
   public OleDbDataReader  GetCourseLinks(int coursepk)
   {
     try{
         OleDbConnection DBCon = DatabaseConnect();
         OleDbDataReader MySqlQueryOutPut;  
         // The integer is joined straight into the text, e.g. coursepk 7 produces "where
         // courselinks.coursepk=7".
         OleDbCommand MySqlQuery = new OleDbCommand("select courselinks.courselinkPK, courselinks.courselinkID, courselinks.Description,courselinks.Link from courselinks where courselinks.coursepk=" + coursepk ,DBCon);
         MySqlQueryOutPut = MySqlQuery.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
         return MySqlQueryOutPut;
     }catch(Exception ex) {
         throw ex;
     }
 }
  public OleDbDataReader GetUserOfficeHours(string userid)
   {
   
        try{
              if (userid== null || userid == "") userid="***";
      OleDbConnection DBCon = DatabaseConnect();
         OleDbDataReader MySqlQueryOutPut;  
 OleDbCommand MySqlQuery = new OleDbCommand("select  OfficeHours.userid,OfficeHours.coursepk, OfficeHours.Monday, OfficeHours.Tuesday, OfficeHours.Wednesday, OfficeHours.Thursday,OfficeHours.Friday, OfficeHours.Saturday, OfficeHours.Sunday from officehours where officehours.userid=?" ,DBCon);
         MySqlQuery.Parameters.AddWithValue("@userid", userid);
         MySqlQueryOutPut = MySqlQuery.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
         return MySqlQueryOutPut;
        }catch(Exception ex)
        {
          throw ex;
        }
       
    }
    
       public int UpdateUserData(string userid,ItemCollections data,TableCollections tablename)
       {
        
        // Declared outside the try so the finally block can reach it; it stays null if
        // DatabaseConnect throws, which the null check covers.
        OleDbConnection DBCon=null;
        OleDbCommand MySqlUpdate;
        string strSQLUpdate="";
        
        
        try{
          DBCon = DatabaseConnect();
          //Step 1:Update Account
          strSQLUpdate =" update users set  fullname =? Where UserID=? ";
             MySqlUpdate = new OleDbCommand(strSQLUpdate,DBCon);
          // A null FullName or userid is bound as an empty string rather than null.
          MySqlUpdate.Parameters.AddWithValue("@fullname", data.FullName ?? "");
          MySqlUpdate.Parameters.AddWithValue("@userid", userid ?? "");
          MySqlUpdate.ExecuteNonQuery() ;       
    
        
         // Returns 0 once the update has run, whatever row count ExecuteNonQuery reported.
         return 0;
      }catch(Exception ex)
      {
          throw ex;
      }
      finally
      {
          if(DBCon!=null) DBCon.Close();
      }
       
       }
    }
}
