/*
 * Renders the pages of a faculty and course site by writing HTML straight into the response. Init
 * copies the query-string and form values into instance fields. HTTPSetStages packs five of them
 * into a five-character flag string, and HTTPModuleSwitcher uses that string to choose a page: an
 * error page, the faculty homepage, a course page, a course folder listing, a profile edit form,
 * or a profile save. Profile and course data come from an Access database through ODAHelper.
 * Course material comes from directories under the application's users tree. processEnd echoes the
 * request state into hidden inputs inside a posted form, so each page posts back here with the
 * values the next request needs. Progress is appended to a debug text file, which must be closed
 * once the page is complete.
 */
using System;
using System.Web;
using System.Data.OleDb;
using System.Data;
using System.Web.UI;
using System.IO;
using System.Web.SessionState;

namespace HttpMathSciHandler {
	/// <summary>
	/// One instance serves one request. All request state lives in the fields below, which is why
	/// IsReusable returns false. IRequiresSessionState gives the handler the session that holds the
	/// user id between the edit request and the save request.
	/// </summary>
	public class CourseHandler : IHttpHandler, IRequiresSessionState
	{
		/// <summary>
		/// USERID through DOSAVE are copied from the request in Init. A value is null when the
		/// request did not send the field, and HTTPSetStages treats null and empty the same for
		/// USERID, COURSEID and FOLDERID.
		/// </summary>
		private String	USERID;
		private String	COURSEID;
		private String	FOLDERID;
		private String	ISEDIT;
		private String   SUBDIR;
		private String	FULLPATH;
		private String	PASSWORD;
		private String	COURSETOEDIT;
		private String	URLPATH;
		private string	DOMAINURL;
		private string	SUBDOMAIN;
		private String	APPLICATIONROOT;
		private string	DOWHAT;
		/// <summary>
		/// Five characters, each '0' or '1', in this order: user, course, folder, save, edit.
		/// HTTPSetStages rebuilds the string on every request, so this starting value is only what
		/// an instance holds before that call.
		/// </summary>
		private String	STAGE="00000";
		private HttpRequest REQUEST;
		private System.Web.HttpResponse RESPONSE;
		/// <summary>
		/// Opened on the first debug call and closed by enddebug. It stays null until something is
		/// logged.
		/// </summary>
		private System.IO.TextWriter DEBUGSTREAM=null;
		/// <summary>
		/// Init sets this to true, so from then on every guarded debug call writes to the log file.
		/// </summary>
		private bool	ISDEBUG=false;
		private String	DOSAVE="";
		private string	SITENAME;
		/// <summary>
		/// Passed to the client DoSave call on the profile edit page, where the script uses it when
		/// it packs the edited values.
		/// </summary>
		private string SEPARATOR;

		//***************************************************************************************
		//Main routine to process http request
		//***************************************************************************************
		public virtual void ProcessRequest(HttpContext context) {
			if(SUBDIR!="" && SUBDIR!=null)
				SUBDIR=FOLDERID+"/"+SUBDIR;
			else
				SUBDIR=FOLDERID;
			// The order matters. Init must run first because it sets RESPONSE and APPLICATIONROOT,
			// and debug builds its file path from APPLICATIONROOT. The stage must be computed
			// before the switch reads it. processEnd must write its hidden inputs before
			// CloseMainForm ends the form, or they would not be posted. enddebug comes last among
			// the calls that log.
			try {
				//System set-up
				Init(context);
				printHeader(context);
				OpenMainForm("data",RESPONSE);
				HTTPSetStages();
				HTTPModuleSwitcher(context);
				
				//the end of program
				processEnd(context);
				CloseMainForm(RESPONSE);	
				enddebug();

				printFooter(context);
			}
			catch(System.Exception ex){
				// Any exception from the steps above, including those that helpers rethrow, ends
				// up here. The message is written into a body div, and the form and page are then
				// closed, so the browser still gets a complete page with the footer.
				context.Response.Write("\n<div id=divBody>");
				showErrorMessage("Message 100: "+ex.Message,context);
				context.Response.Write("</div>\n");
				context.Response.Write("</form>");
				CloseMainForm(RESPONSE);	
				enddebug();

				printFooter(context);
			}
		}
		//***************************************************************************************
		//***************************************************************************************
		//***************************************************************************************
		public virtual bool IsReusable {
			// False tells ASP.NET not to reuse this instance for another request. That matters
			// because every field holds state for a single request.
			get {
				return false;
			}
		}
		//***************************************************************************************
		//***************************************************************************************
		public CourseHandler() {
			// Starting with an empty root means that a debug call made before Init would open
			// "/Info/debug.txt" relative to an empty root. Init replaces the root before its first
			// debug call.
			APPLICATIONROOT="";
		}
		//**************************************************************************************
		//**************************************************************************************
		private void Init(HttpContext context) {
			//*********************************************************************************
			//get the params from request
			//********************************************************************************
			REQUEST	    = context.Request;
			// RESPONSE is the field that OpenMainForm, CloseMainForm and LoadInfoForEdit write
			// through, so it has to be set before any of them runs.
			RESPONSE    =context.Response;
			// MapPath("") resolves the physical directory of the current request. Every file path
			// in this class hangs off it: the database, the debug log and the users course tree.
			APPLICATIONROOT=  REQUEST.MapPath("");
			DOWHAT	    = REQUEST.Form.Get("action");
			// pid is read from the query string first. If it is missing or empty, the check below
			// falls back to the posted form field of the same name, which processEnd writes on
			// every page.
			USERID	    = REQUEST.QueryString.Get("pid");
			COURSEID	= REQUEST.QueryString.Get("cid");
			COURSEID	=System.Web.HttpUtility.UrlDecode(COURSEID);
			FOLDERID	= REQUEST.Form.Get("cfolder");
			ISEDIT		= REQUEST.Form.Get("Edit");
			PASSWORD	= REQUEST.Form.Get("password");
			COURSETOEDIT	= REQUEST.Form.Get("course");
			DOSAVE		= REQUEST.Form.Get("save");
			FULLPATH	= REQUEST.Form.Get("path");
			SITENAME	= "mssolano.course";
			// Taking the raw path and query out of the absolute URI leaves only the scheme, host
			// and port. The subdomain string built next is used by the Home link in
			// buildHorizontalNav and by the hidden subdomain input.
			DOMAINURL   = REQUEST.Url.AbsoluteUri.Replace(REQUEST.RawUrl,"");
			SUBDOMAIN   = DOMAINURL+"/mathsci";

			URLPATH		= REQUEST.Url.AbsoluteUri;
			
			DEBUGSTREAM=null;
			// Set on every request, so logging is always on once Init has run.
			ISDEBUG		=true;
			SEPARATOR="#%,";
			//*********************************************************************************
			//start to init and set-up the system
			//********************************************************************************
			if(USERID==""||USERID==null)
				USERID	    = REQUEST.Form.Get("pid");
			if(ISDEBUG){
				debug("APPLICATIONROOT="+APPLICATIONROOT);
				debug("FULLPATH="+FULLPATH);
				debug("DOMAINURL="+DOMAINURL);
				debug("URLPATH="+URLPATH);
				debug("SUBDOMAIN="+SUBDOMAIN);
				debug("Init...");
			}
		}
		//**************************************************************************************
		private int HTTPSetStages() {
			//*********************************************************************************
			//get the params from request
			//********************************************************************************
			if(ISDEBUG)
				debug("Begin HTTPSetStages...");
			
			// Each test appends one character. For example, pid "abc", cid "Calc", no cfolder, no
			// save and no Edit produce "1", "1", "0", "0", "0", which gives "11000", the course
			// page.
			if(USERID==""||USERID==null)
				STAGE="0";
			else
				STAGE="1";

			if(COURSEID==""||COURSEID==null)
				STAGE+="0";
			else
				STAGE+="1";

			if(FOLDERID==""||FOLDERID==null)
				STAGE+="0";
			else
				STAGE+="1";

			// The save flag is compared in upper case, so "1", "true", "True", "t" and "T" all
			// count. Empty or any other text gives '0'.
			if(DOSAVE==null)
				STAGE+="0";
			else if(DOSAVE.ToUpper()=="1"||DOSAVE.ToUpper()=="TRUE"||DOSAVE.ToUpper()=="T")
				STAGE+="1";
			else
				STAGE+="0";

			// The edit flag accepts "1" and "T" exactly, or "true" in any case. A lower-case "t"
			// therefore gives '0', because it is not "T" and its upper-case form "T" is not
			// "TRUE".
			if(ISEDIT==null)
				STAGE+="0";
			else if(ISEDIT=="1"||ISEDIT=="T"||ISEDIT.ToUpper()=="TRUE")
				STAGE+="1";
			else
				STAGE+="0";

			if(ISDEBUG)
			{
				debug("................");
				debug("STAGE="+STAGE);
				debug("USERID="+USERID);
				debug("FOLDERID="+FOLDERID);
				debug("DOSAVE="+DOSAVE);
				debug("ISEDIT="+ISEDIT);
				debug("COURSEID="+COURSEID);
				debug("................");
			}
			if(ISDEBUG)debug("End HTTPSetStages...");

			return 0;
		}
		//**************************************************************************************
		private void HTTPModuleSwitcher(HttpContext context) {			
			
			if(ISDEBUG){
				debug("Begin HTTPModuleSwitcher...");
				debug("................");
			}

			try{
				// Only the exact strings below are handled. A stage with no case, such as "01000"
				// (a course but no user), falls through without writing any body content. The
				// listed cases with only a break also leave the body empty.
				switch(STAGE) {
					// No user id came in at all, so the page shows the anonymous navigation and an
					// error.
					case "00000":
						buildVerticalNav(null, null, false,context);
						context.Response.Write("\n<div id=divBody>");
						buildHorizontalNav(false,context);
						showErrorMessage("Message 00000: '"+USERID+"' Invalid User ID or User ID is missing", context);
						context.Response.Write("</div>\n");
						break;
					// A user id only. If a users row matches, the page shows the list of that
					// user's course directories and the faculty homepage built from the database.
					case "10000":
						if(isUserExist(USERID)) {
							buildVerticalNav(this.APPLICATIONROOT, USERID, true,context);
							buildHorizontalNav(true,context);
							context.Response.Write("\n<!--start page inner body==============-->\n<div id=divBody>");
								buildFacultyHomepage(USERID, context);
							context.Response.Write("</div>\n<!--end page inner body==============-->\n");
						}
						else {
							buildVerticalNav(null,null, false,context);
							context.Response.Write("\n<div id=divBody>");
							buildHorizontalNav(false,context);
							showErrorMessage("Message 10000: User id: '"+HttpUtility.HtmlEncode(USERID)+"' does not exist", context);
							context.Response.Write("</div>\n");
						}
						break;
					// A user plus a course and no folder. The page shows the course navigation and
					// the course details. For an unknown user, the course navigation is still
					// built, but with a null root, which reduces it to a single Up link.
					case "11000":
						if(isUserExist(USERID)){
							buildCourseVerticalNav(this.APPLICATIONROOT, USERID,COURSEID, context);
							buildHorizontalNav(true,context);
							context.Response.Write("\n<!--start page inner body==============-->\n<div id=divBody>");
								buildCoursePage(this.APPLICATIONROOT, USERID, context);
							context.Response.Write("\n</div>\n<!--end page inner body==============-->\n");
						} else	{
							buildCourseVerticalNav(null,null,COURSEID, context);
							buildHorizontalNav(true,context);
							context.Response.Write("\n<!--start page inner body==============-->\n<div id=divBody>");
							showErrorMessage("Message 11000: User id: '"+HttpUtility.HtmlEncode(USERID)+"' does not exist", context);
							context.Response.Write("\n</div>\n<!--end page inner body==============-->\n");
						}
						break;
					// A user, a course and a folder. The folder listing is read from the directory
					// named by all three values.
					case "11100":
						if(isUserExist(USERID)){
							buildCourseVerticalNav(this.APPLICATIONROOT, USERID,COURSEID, context);
							buildHorizontalNav(true,context);
							context.Response.Write("\n<!--start page inner body==============-->\n<div id=divBody>");
								buildCourseFolderPage(this.APPLICATIONROOT, this.USERID, this.FOLDERID, COURSEID,context);
							context.Response.Write("\n</div>\n<!--end page inner body==============-->\n");
						}
						else	{
							buildCourseVerticalNav(this.APPLICATIONROOT, USERID,COURSEID, context);
							buildHorizontalNav(true,context);
							context.Response.Write("\n<!--start page inner body==============-->\n<div id=divBody>");
							showErrorMessage("Message 11100: User id: '"+HttpUtility.HtmlEncode(COURSEID)+"' does not exist", context);
							context.Response.Write("\n</div>\n<!--end page inner body==============-->\n");
						}
						break;
					case "11110":
						break;
					case "00001":
						break;
					case "10001":
						// Edit without save, with no course and no folder. This is the only case
						// that checks the password, and only on success does it store the user id
						// in the session for the later save.
						if(isUserExist(this.USERID, this.PASSWORD)) {
							// The save request (stage "10011") compares the posted user id against
							// this session value. A save is therefore accepted only in a session
							// where an edit login with the same id has succeeded first.
							context.Session["userid"]=this.USERID;
							buildVerticalNav(this.APPLICATIONROOT, USERID, true,context);
							context.Response.Write("\n<div id=divBody>");
							buildHorizontalNav(true,context);
								LoadInfoForEdit(this.APPLICATIONROOT, USERID, context);
							context.Response.Write("</div>\n");
						} else {
							buildVerticalNav(null,null,false,context);
							context.Response.Write("\n<div id=divBody>");
							buildHorizontalNav(true,context);
							showErrorMessage("Message 11100: User id: '"+HttpUtility.HtmlEncode(COURSEID)+"' does not exist", context);
							context.Response.Write("</div>\n");
						}
						break;
					case "10010":
						break;
					// Save plus edit with no course or folder. The id must exist in the database
					// and must match the id stored by the edit login. The save itself writes no
					// navigation or body markup.
					case "10011":
						if(isUserExist(this.USERID) && this.USERID.Equals(context.Session["userid"]))
							doSaveUserInfo(this.APPLICATIONROOT, this.USERID, context);
						else	{
							buildVerticalNav(null,null, false,context);
							context.Response.Write("\n<div id=divBody>");
							buildHorizontalNav(true,context);
							showErrorMessage("Message 11100: User id: '"+HttpUtility.HtmlEncode(COURSEID)+"' does not exist", context);
							context.Response.Write("</div>\n");
						}
						break;
					case "11001":
						break;
					case "11101":
						break;
					case "11111":
						break;
				}
				if(ISDEBUG){
					debug("................");
					debug("End HTTPModuleSwitcher...");
				}
			} 
			catch (System.Exception exc) 
			{
				throw exc;
			}
		}
		//**************************************************************************************
		//**************************************************************************************
		private void printHeader(HttpContext context) {
			// Opens the document, links the shared stylesheet and script, and opens divOuterBody,
			// which printFooter's closing markup follows.
			context.Response.Write("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\"");
			context.Response.Write(" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">");
			context.Response.Write("<html><head>");
			context.Response.Write("<title>Math and Science Faculty Page</title>");
			setIncludeFiles(context);
			context.Response.Write("</head>\n<body>\n");
			context.Response.Write("\n<div id=divHeader>");
			context.Response.Write("<img src=\"mathscience/images/welcome.gif\" alt=\"School logo\"></img>");
			context.Response.Write("</div>\n");
			context.Response.Write("<!---start main body -->\n<div id=divOuterBody>\n");
		}
		//**************************************************************************************
		//**************************************************************************************
		private void printFooter(HttpContext context) {
			//close the body
			context.Response.Write("\n<div>\n<!---end main body -->\n");
			context.Response.Write("<div id=divFooter>");
			context.Response.Write("Copyright &#9426; 2006 Elmeza Community College. All rights reserved");
			context.Response.Write("\n</div>\n");
			context.Response.Write("</body></html>");
		}
		//**************************************************************************************
		//**************************************************************************************
		private void setIncludeFiles(HttpContext context) {
			context.Response.Write("<link rel=\"stylesheet\" type=\"text/css\" href=\"mathscience/css/sc_css.css\"></link>");
			context.Response.Write("<script LANGUAGE=\"JavaScript\" SRC=\"mathscience/javascript/commons/sc_util.js\"></script>");
		}
		//**************************************************************************************
		//**************************************************************************************
		private void OpenMainForm(string strformName, HttpResponse Response) {			
			// The form has no action attribute, so the browser posts back to the current URL,
			// query string included. The hidden inputs written by processEnd therefore arrive at
			// this handler again.
			Response.Write("<form name="+strformName+" id="+strformName+" method=post>");
			if(ISDEBUG)
				debug("OpenMainForm...");
		}
		//**************************************************************************************
		//**************************************************************************************
		private void CloseMainForm(HttpResponse Response)
		{
			Response.Write("</form>");
			if(ISDEBUG)
				debug("CloseMainForm...");
		}
		//**************************************************************************************
		//**************************************************************************************
		private void processEnd(HttpContext context)
		{
			if(ISDEBUG)debug("Begin processEnd...");
			// Writes one input for each request field that Init reads: pid, course, save, cfolder,
			// path and Edit. A post from the page carries the current state forward to the next
			// request.
			context.Response.Write("<div id=hiddendata style=\"display:\">");
			context.Response.Write("site"  +"<input name=sitename type=text value=\"" + SITENAME +"\">");
			context.Response.Write("subd"  +"<input name=subdomain type=text value=\"" + SUBDOMAIN +"\">");
			context.Response.Write("root"  +"<input name=root type=text value=\"" + URLPATH +"\">");
			// action is always written empty. Init reads this field, so whatever the client script
			// puts here before posting is what the next request receives.
			context.Response.Write("action"+"<input name=action type=text value=\"\">");
			context.Response.Write("page" +"<input name=pid type=text value=\"" + HttpUtility.HtmlAttributeEncode(USERID) +"\">");
			// This uses an exact comparison of ISEDIT, so only "True", "1" and "T" set save to 1.
			// A lower-case "true" counts as edit in HTTPSetStages but produces save 0 here.
			if(ISEDIT=="True" ||ISEDIT=="1" ||ISEDIT=="T")
				{
				context.Response.Write("<input name=course type=text value=\"" + HttpUtility.HtmlAttributeEncode(COURSETOEDIT) +"\">");
				context.Response.Write("<input name=save type=text value=\"" +1 +"\">");
				}
			else
				{
				context.Response.Write("<input name=course type=text value=\"" + HttpUtility.HtmlAttributeEncode(COURSETOEDIT) +"\">");
				context.Response.Write("<input name=save type=text value=\"" +0 +"\">");
				}
			// Folder, path, user id and Edit are attribute-encoded because they come from the
			// request. The site, subdomain and root values are written as they are.
			context.Response.Write("folder"+"<input name=cfolder type=text value=\"" + HttpUtility.HtmlAttributeEncode(FOLDERID) +"\">");
			context.Response.Write("path"  +"<input name=path type=text value=\"" + HttpUtility.HtmlAttributeEncode(FULLPATH) +"\">");
			context.Response.Write("isreset"+"<input name=isReset type=text value=\"" +0 +"\">");
			context.Response.Write("user"  +"<input name=userid type=text value=\"" + HttpUtility.HtmlAttributeEncode(USERID) +"\">");
			context.Response.Write("Edit"  +"<input name=Edit type=text value=\"" + HttpUtility.HtmlAttributeEncode(ISEDIT) +"\">");
			// A hidden named frame, which page script can use as a post target without replacing
			// the page.
			context.Response.Write("<iframe name=POSTTO src=\"\" style=\"width:100%;height:0px\"></iframe>");
			// doSaveUserInfo reads this multi-select as the office hours value. What arrives
			// depends on the options the client script adds and selects before posting.
			context.Response.Write("<select id=selOffice name=selOffice multiple=yes></select>");

			context.Response.Write("</div>");
			if(ISDEBUG)debug("End processEnd...");				
		}
		//**************************************************************************************
		//**************************************************************************************
		private void showErrorMessage(String errmsg, HttpContext context) {
			
			// The message is written without encoding, so callers must encode any request value
			// they place in it, as the switcher cases do with HtmlEncode. The second debug call
			// below runs even when ISDEBUG is false.
			context.Response.Write("<div id=divError>");
			context.Response.Write(errmsg);
			context.Response.Write("</div>");
			if(ISDEBUG)debug("showErrorMessage...");			
			debug("Message: \n"+errmsg);
		}
		//**************************************************************************************
		//**************************************************************************************
		private void showTitle(String title, HttpContext context) {
			// Writes the title as given. buildCoursePage encodes the course id before passing it
			// in.
			context.Response.Write("\n<!--start title-->\n<div id=pagetitle class=title>"+title+"</div>\n<!--end title-->\n");			
		}
		
		private bool isUserExist(String userid, String password) {
			if(ISDEBUG)debug("isUserExist(userid, password)...");
			ODAHelper odaHelper = new ODAHelper(this.APPLICATIONROOT+"/Info/data.mdb");
			// OleDb uses positional ? placeholders, so the two parameters must be added in the
			// same order as userid and password appear in the SQL. A null argument is sent as an
			// empty string.
			OleDbCommand odeCmd=new OleDbCommand("select userid from users where userid=? and [password]=?",odaHelper.DatabaseConnect());
			odeCmd.Parameters.Add(new OleDbParameter("userid", userid==null?"":userid));
			odeCmd.Parameters.Add(new OleDbParameter("password", password==null?"":password));
			// CloseConnection ties the connection's lifetime to the reader, so closing the reader
			// below also closes the connection that DatabaseConnect opened.
			OleDbDataReader rdr=odeCmd.ExecuteReader(CommandBehavior.CloseConnection);
			bool exists=rdr.HasRows;
			rdr.Close();
			return exists;
		}
		//*************************************************************
		//*************************************************************
		private string escapeSql(String value) {
			// Doubles every single quote so the value can sit inside a quoted SQL literal. For
			// example, O'Neil becomes O''Neil. Null is returned unchanged.
			if(value==null)
				return value;
			return value.Replace("'","''");
		}
		//*************************************************************
		//*************************************************************
		private bool isUserExist(String userid) {
			if(ISDEBUG)debug("isUserExist(userid)...");			
			try {
				ODAHelper odaHelper = new ODAHelper(this.APPLICATIONROOT+"/Info/data.mdb");
				// GetUserData receives a ready-made WHERE fragment, so the user id is
				// quote-escaped here first. The user exists when the reader has at least one row.
				// Failures are logged and rethrown to the caller.
				OleDbDataReader rdr= odaHelper.GetUserData(" userid='"+escapeSql(userid)+"'");
				if(rdr.HasRows){
				 rdr.Close();
				 return true;
				}
				else{
				 rdr.Close();
				 return false;
				}
			}
			catch (Exception exc)
			{
				if(ISDEBUG){
					debug("an error occurs in isUserExist(userid)...");
					debug(" Error Message:...\n"+exc.Message);
				}
				throw exc;
			}
		}
		//**************************************************************************************
		//**************************************************************************************
		public void debug(String str) {
			// The writer opens lazily in Append mode, so the log grows across requests.
			// FileShare.ReadWrite lets other requests open the same file while this one holds it.
			if(DEBUGSTREAM==null)
				DEBUGSTREAM = new StreamWriter(new FileStream(APPLICATIONROOT+"/Info/debug.txt", FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
			DEBUGSTREAM.WriteLine(str);
		}
		/// <summary>
		/// Closes the writer but leaves the field set. Any debug call after this in the same
		/// request would write to a closed stream, so this must stay the last logging step.
		/// </summary>
		public void enddebug() {
			if(DEBUGSTREAM!=null)
				DEBUGSTREAM.Close();
		}
		//*************************************************************
		//*************************************************************
		private void buildHorizontalNav(bool isLogined,HttpContext context) {		
			// With the logged-in flag set, the bar ends in a clickable Login link. Without it, the
			// bar ends in plain "Logout" text with no handler.
			if(isLogined)
				context.Response.Write("<div id=divHNavigator><font class=\"NavLink\" onclick=\"pageloadnew('_self','"+SUBDOMAIN+"');\">&nbsp;Home</font>&nbsp;|&nbsp;<font class=\"NavLink\" onclick=\"pageloadnew('_self','http://www.elmeza.edu');\">&nbsp;TELRIRIX Home</font>&nbsp;|<font class=\"NavLink\" onclick=\"pageloadnew('_self','Login.htm')\">&nbsp;Login</font><br><hr/></div>");
			else
				context.Response.Write("<div id=divHNavigator><font class=\"NavLink\" onclick=\"pageloadnew('_self','"+SUBDOMAIN+"');\">&nbsp;Home</font>&nbsp;|&nbsp;<font class=\"NavLink\" onclick=\"pageloadnew('_self','http://www.elmeza.edu');\">&nbsp;TELRIRIX Home</font>&nbsp;|&nbsp;Logout<br><hr/></div>");
		}		
		//*************************************************************
		//*************************************************************
		private void buildVerticalNav(string approot, string userid, bool isRoot, HttpContext context) {
			string userfilepath="";
			string datapath="";
			// Starts as the user id and is replaced for each course directory listed in the root
			// branch.
			string courseid=userid;
			// Both paths are built only for the root case. Otherwise they stay empty and are only
			// logged.
			if(isRoot)
			{				
				datapath=approot+"\\info";
				userfilepath=approot + "\\users\\"+userid+"\\Courses\\";
			}
			if(ISDEBUG) {
				debug("Begin buildVerticalNav...");
				debug("................");
				debug("datapath="+datapath);			
				debug("userfilepath="+userfilepath);
			}

			// With no root, the method writes a closing div before its navigator. This is the
			// branch the error cases use when they pass null.
			if(approot==null||approot=="") {				
					context.Response.Write("</div>");
					context.Response.Write("<div id=divVNavigator><div class=NavLink onclick=\"pageloadnew('_self','http://mathsci.elmeza.edu')\">Up</div>");					
					context.Response.Write("</div>");
			}
			else if(isRoot) {
				context.Response.Write("<div id=divVNavigator><div class=NavLink onclick=\"pageloadnew('_self','http://mathsci.elmeza.edu/testing')\">Up</div>");
				// Each subdirectory of the user's Courses folder becomes one course link. A
				// missing folder simply gives a navigator holding only the Up link.
				if(Directory.Exists(userfilepath)){
					String[] subdirEntries = Directory.GetDirectories(userfilepath);
					foreach(String sdirEntry in subdirEntries){
						String dirname = Path.GetFileName(sdirEntry);
						// The directory name is path-encoded for the link's cid value but shown as
						// it is. For example, "Calc I" gives cid=Calc%20I and the label "Calc I".
						courseid=HttpUtility.UrlPathEncode(dirname);
						context.Response.Write(
							"\n<div class=NavLink onclick=\"pageloadnew('_self','"+SITENAME+"?pid="+userid+"&cid="+courseid+"')\">"+dirname+"</div>");
					}
				}
				context.Response.Write("</div>");
			}
			else {
				// A root but no root flag: the Up link returns to the user's homepage, and the
				// section links post through pageloadnewMod with isReset=1 and no course
				// attribute.
				context.Response.Write(
					"<div id=divVNavigator><div class=NavLink onclick=\"pageloadnew('_self','"+SITENAME+"?pid="+userid+"')\">Up</div>");
				context.Response.Write("<div class=NavLink onclick=\"pageloadnewMod(this)\" targetPg=Handouts isReset=1>Handouts</div>");
				context.Response.Write("<div class=NavLink onclick=\"pageloadnewMod(this)\" targetPg=Homework isReset=1>Homework</div>");
				context.Response.Write("<div class=NavLink onclick=\"pageloadnewMod(this)\" targetPg=Tests isReset=1>Tests</div>");
				context.Response.Write("<div class=NavLink onclick=\"pageloadnewMod(this)\" targetPg=Quizes isReset=1>Quizes</div>");
				context.Response.Write("<div class=NavLink onclick=\"pageloadnewMod(this)\" targetPg=Files isReset=1>Files</div>");
				context.Response.Write("</div>");
			}
			if(ISDEBUG){
				debug("................");			
				debug("End buildVerticalNav...");			
			}
		}		
		//*************************************************************
		//*************************************************************
		private void buildCourseVerticalNav(string approot, string user, string courseid, HttpContext context) {
			string userfolder="";
			string datapath="";
			datapath=approot+"\\info";
			// The user folder path is only written to the log. The navigator is built from the
			// course id and FOLDERID alone.
			userfolder=approot + "\\users\\"+user+"\\Courses\\" + courseid;
			// Encoded after the folder path is built, so the log shows the raw name while the HTML
			// attributes get the encoded one.
			courseid=HttpUtility.HtmlAttributeEncode(courseid);
			if(ISDEBUG) {				
				debug("Begin buildVerticalNav...");
				debug("................");
				debug("datapath="+datapath);			
				debug("userfilepath="+userfolder);
			}
			context.Response.Write("\n<!--Start vertical nav-->\n");
			
			if(approot==null||approot=="") {
				context.Response.Write("</div>");
				context.Response.Write("<div id=divVNavigator><div class=NavLink onclick=\"pageloadnew('self','http://mathsci.elmeza.edu')\">Up</div>");					
				context.Response.Write("</div>");					
			}
			else {
				// Without a folder, Up goes back to the user's homepage by URL. Inside a folder,
				// Up posts with an empty target page and the course, which leads back to the
				// course page.
				if(FOLDERID==null||FOLDERID=="")
					context.Response.Write("<div id=divVNavigator><div class=NavLink onclick=\"pageloadnew('_self','"+SITENAME+"?pid="+user+"')\">Up</div>");
				else
					context.Response.Write("<div id=divVNavigator><div class=NavLink onclick=\"pageloadnewMod(this)\" targetPg=\"\" course='"+courseid+"' isReset=1>Up</div>");
				// Each section link carries its folder name in targetPg and the course in course.
				// The client script turns these into the cfolder and course values of the next
				// post.
				context.Response.Write("<div class=NavLink onclick=\"pageloadnewMod(this)\" targetPg=Handouts course=\""+courseid+"\" isReset=1>Handouts</div>");
				context.Response.Write("<div class=NavLink onclick=\"pageloadnewMod(this)\" targetPg=Homework course=\""+courseid+"\" isReset=1>Homework</div>");
				context.Response.Write("<div class=NavLink onclick=\"pageloadnewMod(this)\" targetPg=Tests course=\""+courseid+"\" isReset=1>Tests</div>");
				context.Response.Write("<div class=NavLink onclick=\"pageloadnewMod(this)\" targetPg=Quizes course=\""+courseid+"\" isReset=1>Quizes</div>");
				context.Response.Write("<div class=NavLink onclick=\"pageloadnewMod(this)\" targetPg=Files course=\""+courseid+"\" isReset=1>Files</div>");
				context.Response.Write("</div>");
			}
			context.Response.Write("\n<!--end vertical nav-->\n");
			if(ISDEBUG){
				debug("................");			
				debug("End buildVerticalNav...");			
			}
		}
		//*************************************************************
		//*************************************************************
		private void buildFacultyHomepage(String userid, HttpContext context) {
			ODAHelper odaHelper;			
			OleDbDataReader rdr;
			OleDbDataReader hourRdr;
			OleDbDataReader linkRdr;
			if(ISDEBUG){
				debug("Begin buildFacultyHomepage...");
				debug("................");
			}
			odaHelper = new ODAHelper(this.APPLICATIONROOT+"/Info/data.mdb");
			try {				
				// Reads the user's row by ordinal. Column 2 is the name, 6 the email, 7 the
				// extension, 8 the location, 9 the education and 10 the image. If no row matches,
				// the method writes nothing at all.
				rdr = odaHelper.GetUserData(" userid='"+escapeSql(userid)+"'");
				if(rdr.HasRows)	{
					rdr.Read();
					context.Response.Write("\n<!--start title-->\n<div id=pagetitle class=title>Faculty Homepage</div>\n<!--end title-->\n");
					//********************************************************************
					context.Response.Write("\n<!--start userinfo-->\n<div id=userinfo>");
					context.Response.Write("<table border=0>");
					context.Response.Write("<tr>");
					context.Response.Write("<td><div class=normalLabelText>Name:</div></td>");
					// Only column 10 is checked for DBNull. The other columns go through
					// GetString, which throws on a null value, and that exception is rethrown to
					// ProcessRequest.
					context.Response.Write("<td><div class=normalValueText>"+ HttpUtility.HtmlEncode(rdr.GetString(2))+"</div></td>");
					context.Response.Write("<td rowspan=6>");					
					context.Response.Write("<div align=center valign=middle id=divImage>&nbsp;");
					// An empty or null image path falls back to the site's noimage picture.
					// Otherwise the stored path is used as the image source directly.
					if(!rdr.IsDBNull(10) && rdr.GetString(10).Trim()!="")
						context.Response.Write("<img src=\""+rdr.GetString(10)+"\" alt=\"noimage.gif\"></img>");
					else
						context.Response.Write("<img src=\"mathscience/images/noimage.gif\" alt=\"mathscience/images/noimage.gif\"></img>");
					context.Response.Write("</div></td>");
					context.Response.Write("</td>");
					context.Response.Write("</tr>");
					context.Response.Write("<tr>");
					context.Response.Write("<td><div class=normalLabelText>Email:</div></td>");
					context.Response.Write("<td><div class=normalValueText>"+ HttpUtility.HtmlEncode(rdr.GetString(6))+"</div></td>");
					context.Response.Write("</tr>");
					context.Response.Write("<tr>");
					context.Response.Write("<td><div class=normalLabelText>Extension:</div></td>");
					context.Response.Write("<td><div class=normalValueText>"+ HttpUtility.HtmlEncode(rdr.GetString(7))+"</div></td>");
					context.Response.Write("</tr>");
					context.Response.Write("<tr>");
					context.Response.Write("<td ><div class=normalLabelText>Location:</div></td>");
					context.Response.Write("<td><div class=normalValueText>"+ HttpUtility.HtmlEncode(rdr.GetString(8))+"</div></td>");
					context.Response.Write("</tr>");
					context.Response.Write("<tr>");
					context.Response.Write("<td><div class=normalLabelText>  </div></td>");
					context.Response.Write("<td><div class=normalValueText> </div></td>");
					context.Response.Write("</tr>");
					context.Response.Write("<tr>");
					context.Response.Write("<td><div class=normalLabelText>  </div></td>");
					context.Response.Write("<td><div class=normalValueText> </div></td>");
					context.Response.Write("</tr>");
					context.Response.Write("</table>");
					context.Response.Write("</div>\n<!--end userinfo-->\n");
					//********************************************************************
					context.Response.Write("<!--start office hours-->\n<div id=divOfficeHour>");
					context.Response.Write("<div class=normalLabelText>Office Hours:</div>");
					context.Response.Write("<table>");
					context.Response.Write("<tr>");
					context.Response.Write("<td class=DayOfTheWeek>Monday</td>");
					context.Response.Write("<td class=DayOfTheWeek>Tuesday</td>");
					context.Response.Write("<td class=DayOfTheWeek>Wednesday</td>");
					context.Response.Write("<td class=DayOfTheWeek>Thursday</td>");
					context.Response.Write("<td class=DayOfTheWeek>Friday</td>");
					context.Response.Write("<td class=DayOfTheWeek>Saturday</td>");
					context.Response.Write("<td class=DayOfTheWeek>Sunday</td>");
					context.Response.Write("</tr>");
					// Columns 2 to 8 of each office-hours row fill the Monday to Sunday cells in
					// order, and i counts the rows written.
					hourRdr = odaHelper.GetUserOfficeHours(userid);
					int i = 0;
					if(hourRdr.HasRows)	{
						while (hourRdr.Read())	{							
							context.Response.Write("<tr>");
							context.Response.Write("<td class=normaltext3>&nbsp;"+hourRdr.GetString(2)+"</td>");
							context.Response.Write("<td class=normaltext3>&nbsp;"+hourRdr.GetString(3)+"</td>");
							context.Response.Write("<td class=normaltext3>&nbsp;"+hourRdr.GetString(4)+"</td>");
							context.Response.Write("<td class=normaltext3>&nbsp;"+hourRdr.GetString(5)+"</td>");
							context.Response.Write("<td class=normaltext3>&nbsp;"+hourRdr.GetString(6)+"</td>");
							context.Response.Write("<td class=normaltext3>&nbsp;"+hourRdr.GetString(7)+"</td>");
							context.Response.Write("<td class=normaltext3>&nbsp;"+hourRdr.GetString(8)+"</td>");
							context.Response.Write("</tr>");
							i++;
						}
					}
					hourRdr.Close();
					// Pads the table to at least five rows. For example, two stored rows add three
					// blank rows. Five or more stored rows add none, and every stored row is still
					// shown.
					for(; i<5;i++){
						context.Response.Write("<tr>");							
						context.Response.Write("<td class=normaltext3>&nbsp;</td>");
						context.Response.Write("<td class=normaltext3>&nbsp;</td>");
						context.Response.Write("<td class=normaltext3>&nbsp;</td>");
						context.Response.Write("<td class=normaltext3>&nbsp;</td>");
						context.Response.Write("<td class=normaltext3>&nbsp;</td>");
						context.Response.Write("<td class=normaltext3>&nbsp;</td>");
						context.Response.Write("<td class=normaltext3>&nbsp;</td>");
						context.Response.Write("</tr>");													
					}
					context.Response.Write("</table>");
					context.Response.Write("</td></tr>");
					context.Response.Write("\n</div>\n<!--start office hours-->");
					//********************************************************************
					context.Response.Write("\n<!--start education-->\n<div id=divEducation>");
					context.Response.Write("<div class=normalLabelText>Education:</div>");
					// Education text is HTML-encoded, while office-hour cells and link text above
					// and below are written as stored.
					context.Response.Write("<div id=divEduationTxt>"+HttpUtility.HtmlEncode(rdr.GetString(9))+"</div>");
					context.Response.Write("\n<div>\n<!--end education-->");
					//********************************************************************
					context.Response.Write("\n<!--start link-->\n<div id=divLinks>");
					context.Response.Write("<div class=normalLabelText>Other Links:</div>");
					context.Response.Write("<div id=divLinksValue>");
					
					// Each link row supplies the URL from column 3 and the text from column 2. A
					// user with no links gets four placeholder entries with no targets.
					linkRdr = odaHelper.GetUserLinks(userid);
					context.Response.Write("<table>");
					if(linkRdr.HasRows)	{						
						context.Response.Write("<tr>");
						context.Response.Write("<td>&nbsp;</td>");
						context.Response.Write("<td colspan=4>");
						context.Response.Write("<ul>");
						while (linkRdr.Read()) {							
							// The click handler opens the link through pageloadnew in a new window
							// and returns false, which cancels the anchor's own navigation.
							context.Response.Write("<li><a href=\""+linkRdr.GetString(3)+"\" onclick=\"pageloadnew('_blank',this.href); return false;\">"+linkRdr.GetString(2)+"</a></li>");
						}

						context.Response.Write("</ul>");
						context.Response.Write("</td></tr>");
						
					}
					else {
						context.Response.Write("<tr>");
						context.Response.Write("<td>&nbsp;</td>");
						context.Response.Write("<td colspan=4>");
						context.Response.Write("<ul>");
						context.Response.Write("<li><a>Link 1</a></li>");
						context.Response.Write("<li><a>Link 2</a></li>");
						context.Response.Write("<li><a>Link 3</a></li>");
						context.Response.Write("<li><a>Link 4</a></li>");

						context.Response.Write("</ul>");
						context.Response.Write("</td></tr>");
					}
					linkRdr.Close();
					context.Response.Write("</table>");
					context.Response.Write("</div>");
					context.Response.Write("\n<div>\n<!--end links-->");
					if(ISDEBUG){
						debug("................");
						debug("End buildFacultyHomepage...");
					}
					rdr.Close();
				}
			}catch(System.Exception exc){
				if(ISDEBUG){
					debug("An Error occur in buildFacultyHomepage...");
					debug("Message: \n"+exc.Message);
				}
				throw exc;
			}
		}
		//*************************************************************
		//*************************************************************
		private void buildCourseFolderPage(string approot, string userid, string targetfolder, string targetcourse, HttpContext context) {
			// The physical path and the URL path follow the same
			// users/<user>/Courses/<course>/<folder> layout, so a file listed from the first is
			// linked through the second.
			string dirPath=approot+"\\users\\"+userid+"\\Courses\\"+targetcourse+"\\"+targetfolder;
			string dirUrl="users/"+userid+"/Courses/"+targetcourse+"/"+targetfolder+"/";
			string fname;
			String[] subdirEntries;
			String[] fileEntries;
			HttpResponse response =context.Response;

			if(ISDEBUG) {
				debug("Begin buildCourseFolderPage...");
				debug("................");
				debug("dirPath="+dirPath);
			}
			try {
				// The check runs only if the folder exists and its fully resolved path still
				// starts with the user's resolved Courses path. For example, a folder value of
				// "..\..\x" resolves above that root and fails the check. Any failure falls to
				// Message 102.
				if (Directory.Exists(dirPath) && Path.GetFullPath(dirPath).StartsWith(Path.GetFullPath(approot+"\\users\\"+userid+"\\Courses\\")))
					if(targetfolder.Equals("Files")) {
						response.Write("<div id=activefolderUp> <img src=\"mathscience/images/folder_up.gif\" alt=\"folder up\"></img> </span><span id=inactivefolderUp style=\"display:none\"> <img src=\"mathscience/images/folder_updisabled.gif\" alt=\"Folder_up Inactive\"> </img> </span><span id=fileRoot rootpath=\"\"><img src=\"mathscience/images/home.gif\" alt=\"root folder\"></img></div>");
						subdirEntries = Directory.GetDirectories(dirPath);
						response.Write("<div id=divFolders>");
						response.Write("<ul>");
						response.Write("<li>");
						// The tree's top entry shows the posted path value, encoded, and links
						// back to the course page for this user and course.
						response.Write("<img src=\"mathscience/images/open_f.gif\">&nbsp;<a href=\"#\" onclick=\"pageloadnew('_self','Webform1.course?pid="+this.USERID+"&cid="+HttpUtility.UrlPathEncode(targetcourse)+"')\">"+HttpUtility.HtmlEncode(FULLPATH)+"</a>");						
						response.Write("</li>");
						response.Write("<ul>");
						// Each subfolder posts back through pageloadnewMod with isReset=0 and its
						// name as the target page. Only the immediate children of dirPath are
						// listed.
						foreach(String sdirEntry in subdirEntries) {
							response.Write("<li>");
							fname = Path.GetFileName(sdirEntry);						
							response.Write("<nobr><img src=\"mathscience/images/close_f.gif\">&nbsp;<a href=\"#\" onclick=\"pageloadnewMod(this)\" targetPg=\""+fname+"\" isReset=0>"+fname+"</a></nobr>");
							response.Write("</li>");
						}
						// Files are linked by URL, not served by this handler, so the browser
						// fetches them straight from the users tree.
						fileEntries = Directory.GetFiles(dirPath);
						foreach(String fileEntry in fileEntries) {
							response.Write("<li>");
							fname = Path.GetFileName(fileEntry);
							// UrlPathEncode runs over the whole relative URL. A space in a course
							// or file name becomes %20, and the slashes stay as they are.
							response.Write("<nobr><img src=\"mathscience/images/text.gif\">&nbsp;<a href=\""+HttpUtility.UrlPathEncode(dirUrl+fname)+"\">"+fname+"</a></nobr>");
							response.Write("</li>");
						}
						response.Write("</ul>");
						response.Write("</ul>");
						response.Write("</div>");
					}
					else {
						// The title shows the course and folder ids without encoding.
						response.Write("\n<!--start title-->\n<div id=pagetitle class=title>"+COURSEID+" : "+FOLDERID+"</div>\n<!--end title-->\n");
						fileEntries = Directory.GetFiles(dirPath);
						foreach(String fileEntry in fileEntries) {
							fname = Path.GetFileName(fileEntry);
							response.Write("\n<div class=divFolder>");
							response.Write("<nobr><img src=\"mathscience/images/text.gif\">&nbsp;<a href=\""+HttpUtility.UrlPathEncode(dirUrl+fname)+"\">"+fname+"</a></nobr>");
							response.Write("</div>");
						}
						// An empty folder shows nine placeholder entries numbered 1 to 9. Trailing
						// 's' characters are trimmed from the folder name for the label, so
						// "Tests" gives "Test 1" and "Homework" stays "Homework 1".
						if(fileEntries.GetLength(0)<1) {
							for(int i=1; i < 10; i++) {
								response.Write("\n<div class=divFolder>");
								response.Write("<nobr><img src=\"mathscience/images/text.gif\">&nbsp;"+targetfolder.TrimEnd('s')+" "+i+"</nobr>");
								response.Write("</div>");
							}
						}
					}
				else
					showErrorMessage("<br>Message 102: You are either does not have permission to view" +
							 " this folder or this folder has not been setup." + 
							 "  Please report this error to your instructor.",context);
				
				if(ISDEBUG){
					debug("................");
					debug("End buildCourseFolderPage...");
				}
			}
			catch (System.Exception exc) {
				if(ISDEBUG)	{
					debug("An error occur in  buildCourseFolderPage...");
					debug("Message: \n"+exc.Message);
				}
				throw exc;
			}
		}
		//*************************************************************
		//*************************************************************
		private void buildCoursePage(String approot, String userid, HttpContext context) {
			String dirPath;
			int CRSN;
			ODAHelper odaHelper;
			OleDbDataReader rdr;
			OleDbDataReader linkRdr;
			HttpResponse response=context.Response;
			// This path is only logged. Course details come from the database, not from this
			// folder.
			dirPath = approot+"\\users\\"+userid+"\\"+this.COURSEID;
			CRSN=-1;
			odaHelper = new ODAHelper(this.APPLICATIONROOT+"/Info/data.mdb");
			if(ISDEBUG) {
				debug("Begin buildCoursePage...");
				debug("................");
				debug("coursedir="+dirPath);
			}
			try {
				showTitle(HttpUtility.HtmlEncode(COURSEID), context);
				// Looks up the course by user and course id. Column 0 is the numeric course key,
				// which is then used to fetch the course's links.
				rdr = odaHelper.GetCourseData(userid, COURSEID);
				if(rdr.HasRows)	{
					rdr.Read();
					// Stays -1 when no course row exists. The links query below still runs with
					// that value.
					CRSN=rdr.GetInt32(0);
					context.Response.Write("\n<!--start section title-->\n<div id=sectionTitle>");
					context.Response.Write("<div class=normalLabelText>Section Title:</div>");
					context.Response.Write("<div class=normalValueText>&nbsp;&nbsp;&nbsp;"+rdr.GetString(2)+"</div>");
					context.Response.Write("</div>\n<!--end section title-->\n");

					context.Response.Write("\n<!--start section meeting datetime-->\n<div id=meetingDatetime>");
					context.Response.Write("<div id=div_name class=normalLabelText>Class Meeting Date & Time:</div>");
					// The meeting line is built from columns 2, 5 and 3, with column 3 shown after
					// "Room". Column 2 also serves as the section title above.
					response.Write("<div id=div_meetintime class=normalValueText>&nbsp;&nbsp;&nbsp;&nbsp;"+rdr.GetString(2)+" - "+rdr.GetString(5)+" Room "+rdr.GetString(3)+"</div>");
					context.Response.Write("</div>\n<!--end section meeting datetime-->\n");

					context.Response.Write("\n<!--start statement-->\n<div id=divStatement>");					
					context.Response.Write("<div class=normalLabelText>Philosophy statement:</div>");
					context.Response.Write("<div class=normalValueText>&nbsp;"+rdr.GetString(4)+"</div>");
					context.Response.Write("</div>\n<!--end statement-->\n");

					context.Response.Write("\n<!--start links-->\n<div id=divCourseLinks>");					
					context.Response.Write("<div class=normalLabelText>Other Links:</div>");
					context.Response.Write("<div class=normalLabelValue>");
					// Link rows use column 3 as the URL and column 2 as the text, the same layout
					// as the user links on the faculty homepage.
					linkRdr = odaHelper.GetCourseLinks(CRSN);
					if(linkRdr.HasRows)	{
						response.Write("<ul>");
						while (linkRdr.Read())
						{							
							response.Write("<li><a href=\""+linkRdr.GetString(3)+"\"  onclick=\"pageloadnew('_blank',this.href); return false;\">"+linkRdr.GetString(2)+"</a></li>");
						}
						response.Write("</ul>");
					} else	{
						response.Write("<ul>");
						response.Write("<li><a>Link 1</a></li>");
						response.Write("<li><a>Link 2</a></li>");
						response.Write("<li><a>Link 3</a></li>");
						response.Write("<li><a>Link 4</a></li>");
						response.Write("</ul>");
					} 
					context.Response.Write("</div>");					
					linkRdr.Close();
					context.Response.Write("</div>\n<!--end links-->\n");
				}
				else {
					// With no course row, the page shows placeholder text for the title, meeting
					// time and statement but keeps the same layout and divs as a real course.
					CRSN=-1;
					context.Response.Write("\n<!--start section title-->\n<div id=sectionTitle>");
					context.Response.Write("<div class=normalLabelText>Section Title:</div>");
					context.Response.Write("<div class=normalValueText>&nbsp;&nbsp;&nbsp;xx</div>");
					context.Response.Write("</div>\n<!--end section title-->\n");

					context.Response.Write("\n<!--start section meeting datetime-->\n<div id=meetingDatetime>");
					context.Response.Write("<div id=div_name class=normalLabelText>Class Meeting Date & Time:</div>");
					context.Response.Write("<div id=div_meetintime class=normalValueText>&nbsp;&nbsp;&nbsp;&nbsp;xxx</div>");
					context.Response.Write("</div>\n<!--end section meeting datetime-->\n");

					context.Response.Write("\n<!--start statement-->\n<div id=divStatement>");					
					context.Response.Write("<div class=normalLabelText>Philosophy statement:</div>");
					context.Response.Write("<div class=normalValueText>&nbsp;xxx</div>");
					context.Response.Write("</div>\n<!--end statement-->\n");

					context.Response.Write("\n<!--start links-->\n<div id=divCourseLinks>");					
					context.Response.Write("<div class=normalLabelText>Other Links:</div>");
					context.Response.Write("<div class=normalLabelValue>");
					// Whether real or placeholder links appear here depends only on what
					// GetCourseLinks returns for -1.
					linkRdr = odaHelper.GetCourseLinks(CRSN);
					if(linkRdr.HasRows)	{
						response.Write("<ul>");
						while (linkRdr.Read())
						{							
							response.Write("<li><a href=\""+linkRdr.GetString(3)+"\" onclick=\"pageloadnew('_blank',this.href); return false;\">"+linkRdr.GetString(2)+"</a></li>");
						}
						response.Write("</ul>");
					} else	{
						response.Write("<ul>");
						response.Write("<li><a>Link 1</a></li>");
						response.Write("<li><a>Link 2</a></li>");
						response.Write("<li><a>Link 3</a></li>");
						response.Write("<li><a>Link 4</a></li>");
						response.Write("</ul>");
					} 
					context.Response.Write("</div>");					
					linkRdr.Close();
					context.Response.Write("</div>\n<!--end links-->\n");
				}
				
				rdr.Close();
				if(ISDEBUG){
					debug("................");
					debug("End buildCoursePage...");
				}
			}
			catch (System.Exception exc)
			{
				if(ISDEBUG){
					debug("An Error occur in buildCoursePage...");
					debug("Message: \n "+exc.Message);
				}
				throw exc;
			}
		}
		//*************************************************************
		//*************************************************************
		//-----------------------------------------------------------
		//-----------------------------------------------------------
		private void LoadInfoForEdit(String ROOTPATH, String user, HttpContext context) {
			if(ISDEBUG){
				debug("Begin LoadInfoForEdit...");
				debug("................");
			}
			try {
				ODAHelper odaHelper = new ODAHelper(this.APPLICATIONROOT+ "/Info/data.mdb");	
			
				// Fills the edit form from the same user row and column ordinals as
				// buildFacultyHomepage. With no matching row, no form is written.
				OleDbDataReader rdr = odaHelper.GetUserData(" userid='"+escapeSql(user)+"'");
				if(rdr.HasRows){
					rdr.Read();
					
					context.Response.Write("<div id=div_name class=divlabel> </div>");
					// The input names username, email, extension and office, together with the
					// education textarea, are the form fields doSaveUserInfo reads back on save.
					// Values are attribute-encoded so quotes in stored data stay inside the value.
					context.Response.Write("<div id=div_name class=divlabel>Name:<input type=text name=username id=username class=custom value=\""+ HttpUtility.HtmlAttributeEncode(rdr.GetString(2))+"\"></div>");
					context.Response.Write("<div id=div_email class=divlabel>Email:<input type=text name=email id=email class=custom value=\""+ HttpUtility.HtmlAttributeEncode(rdr.GetString(6))+"\"></div>");
					context.Response.Write("<div id=div_extension class=divlabel>Extension:<input type=text name=extension id=extension class=custom value=\""+ HttpUtility.HtmlAttributeEncode(rdr.GetString(7))+"\"></div>");
					context.Response.Write("<div id=div_office class=divlabel>Location:<input type=text name=office id=office class=custom value=\""+ HttpUtility.HtmlAttributeEncode(rdr.GetString(8))+"\"></div>");
					context.Response.Write("<div id=div_officeHours class=divlabel><br><br><br><br>Office Hours:<br>");
					
					// Office-hour cells call editCell when clicked, so the hours are edited in the
					// page rather than through named inputs.
					OleDbDataReader hourRdr = odaHelper.GetUserOfficeHours(user);
					int i = 0;					
					context.Response.Write("<table id=tbl_officeHours>");
					context.Response.Write("<tr>");
					context.Response.Write("<td class=smallwhiteheader>Monday</td>");
					context.Response.Write("<td class=smallwhiteheader>Tuesday</td>");
					context.Response.Write("<td class=smallwhiteheader>Wednesday</td>");
					context.Response.Write("<td class=smallwhiteheader>Thursday</td>");
					context.Response.Write("<td class=smallwhiteheader>Friday</td>");
					context.Response.Write("<td class=smallwhiteheader>Saturday</td>");
					context.Response.Write("<td class=smallwhiteheader>Sunday</td>");
					context.Response.Write("</tr>");
					// These rows go through RESPONSE, the field set in Init, which refers to the
					// same response as context.Response.
					if(hourRdr.HasRows)	{						
						while (hourRdr.Read()){
							RESPONSE.Write("<tr>");
							RESPONSE.Write("<td class=normaltext3 ONCLICK=\"editCell(this);\">&nbsp;"+hourRdr.GetString(2)+"</td>");
							RESPONSE.Write("<td class=normaltext3 ONCLICK=\"editCell(this);\">&nbsp;"+hourRdr.GetString(3)+"</td>");
							RESPONSE.Write("<td class=normaltext3 ONCLICK=\"editCell(this);\">&nbsp;"+hourRdr.GetString(4)+"</td>");
							RESPONSE.Write("<td class=normaltext3 ONCLICK=\"editCell(this);\">&nbsp;"+hourRdr.GetString(5)+"</td>");
							RESPONSE.Write("<td class=normaltext3 ONCLICK=\"editCell(this);\">&nbsp;"+hourRdr.GetString(6)+"</td>");
							RESPONSE.Write("<td class=normaltext3 ONCLICK=\"editCell(this);\">&nbsp;"+hourRdr.GetString(7)+"</td>");
							RESPONSE.Write("<td class=normaltext3 ONCLICK=\"editCell(this);\">&nbsp;"+hourRdr.GetString(8)+"</td>");
							RESPONSE.Write("</tr>");
							i++;
						}
					} 
					hourRdr.Close();
					// Pads the table to five editable rows. With three stored rows, j runs 3 and
					// 4, adding two blank rows.
					for(int j=i; j<5;j++){
						RESPONSE.Write("<tr>");							
						RESPONSE.Write("<td class=normaltext3 ONCLICK=\"editCell(this);\">&nbsp;</td>");
						RESPONSE.Write("<td class=normaltext3 ONCLICK=\"editCell(this);\">&nbsp;</td>");
						RESPONSE.Write("<td class=normaltext3 ONCLICK=\"editCell(this);\">&nbsp;</td>");
						RESPONSE.Write("<td class=normaltext3 ONCLICK=\"editCell(this);\">&nbsp;</td>");
						RESPONSE.Write("<td class=normaltext3 ONCLICK=\"editCell(this);\">&nbsp;</td>");
						RESPONSE.Write("<td class=normaltext3 ONCLICK=\"editCell(this);\">&nbsp;</td>");
						RESPONSE.Write("<td class=normaltext3 ONCLICK=\"editCell(this);\">&nbsp;</td>");
						RESPONSE.Write("</tr>");													
					}
					context.Response.Write("</table><br></div>");
			
					// Education is HTML-encoded, because it sits as textarea content rather than
					// in an attribute.
					context.Response.Write("<div id=div_education class=divlabel>Education Description:<br><textarea name=education id=education class=custom>"+ HttpUtility.HtmlEncode(rdr.GetString(9))+"</textarea></div>");
					context.Response.Write("<div id=div_link class=divlabel><br>Links:<br><select type=text name=link id=link value=\"\" size=6></select></div>");
					// A null image column gives an empty source instead of the default picture
					// used on the homepage.
					context.Response.Write("<div id=div_image class=imagePos><img src=\""+ (rdr.IsDBNull(10)?"":rdr.GetString(10))+"\" alt=\"pic \"></div>");
					// The Save button hands the action name and the separator to the client DoSave
					// function. This page does not post the save itself.
					context.Response.Write("<div id=div_submit class=divbutton ><input type=button name=btnSubmit id=btnSubmit class=button value=\"Save\" onclick=\"DoSave('SAVE_M','"+this.SEPARATOR+"');\"></div>");
					rdr.Close();
				}
				if(ISDEBUG){
					debug("................");
					debug("End LoadInfoForEdit...");
				}
			}catch (System.Exception exc){
				if (ISDEBUG)
					debug("An error occur in End LoadInfoForEdit... \n Message:"+exc.Message);
				throw exc;
			}
		}

		//-----------------------------------------------------------
		//-----------------------------------------------------------
		private void doSaveUserInfo(string ROOTPATH, String user, HttpContext context) {
			// Reads the edit form's fields straight from the posted form. A field that was not
			// posted is null and is stored as an empty string below.
			string USERNAME=REQUEST.Form.Get("username");
			string EMAIL=REQUEST.Form.Get("email");
			string EXT=REQUEST.Form.Get("extension");
			string OFFICE=REQUEST.Form.Get("office");
			string EDU=REQUEST.Form.Get("education");
			string OFFICEHRS=REQUEST.Form.Get("selOffice");
			if(ISDEBUG){
				debug("Begin doSaveUserInfo...");
				debug("name..."+USERNAME);
				debug("email..."+EMAIL);
				debug("extension..."+EXT);
				debug("arrOfficeHrs.."+OFFICEHRS);
				debug("................");
			}
			try {
				OleDbCommand odeCmd;
				ODAHelper odaHelper = new ODAHelper(this.APPLICATIONROOT+ "/Info/data.mdb");	
				// One UPDATE covers the whole profile row of the given user. If no row has that
				// id, nothing changes and no error is raised.
				string sql=(" UPDATE USERS SET  FullName =?"+
						", Email=?"+
						", Extension=?"+
						", Location =?"+
						", Education=?"+
						", OfficeHrs=?"+
						" WHERE (users.userid=?) ");
				odeCmd=new OleDbCommand(sql,odaHelper.DatabaseConnect());
				// The parameters must be added in the same order as the ? marks: name, email,
				// extension, location, education, office hours, then the user id for the WHERE
				// clause.
				odeCmd.Parameters.Add(new OleDbParameter("FullName", USERNAME==null?"":USERNAME));
				odeCmd.Parameters.Add(new OleDbParameter("Email", EMAIL==null?"":EMAIL));
				odeCmd.Parameters.Add(new OleDbParameter("Extension", EXT==null?"":EXT));
				odeCmd.Parameters.Add(new OleDbParameter("Location", OFFICE==null?"":OFFICE));
				odeCmd.Parameters.Add(new OleDbParameter("Education", EDU==null?"":EDU));
				odeCmd.Parameters.Add(new OleDbParameter("OfficeHrs", OFFICEHRS==null?"":OFFICEHRS));
				odeCmd.Parameters.Add(new OleDbParameter("userid", user==null?"":user));
				// This call is not guarded by ISDEBUG, so the statement text is logged on every
				// save. It holds only placeholders, not the posted values.
				debug("sqlStr="+sql);
				// The connection is closed explicitly after the update. If ExecuteNonQuery throws,
				// the catch rethrows without reaching this close.
				odeCmd.ExecuteNonQuery();
				odeCmd.Connection.Close();
				if(ISDEBUG){
					debug("................");
					debug("End doSaveUserInfo...");
				}
			}catch (System.Exception exc){
				if (ISDEBUG)
					debug("An error occur in End doSaveUserInfo... \n Message:"+exc.Message);
				throw exc;
			}
		}
		//-----------------------------------------------------------
		//-----------------------------------------------------------
		private void LoadCourseForEdit(string ROOTPATH, string user, HttpContext context) {
	
					// Writes a fixed course edit form: philosophy and meeting textareas, a
					// syllabus list filled by a file input and Add button, and a course link list
					// filled the same way through addtoSelection. Nothing here reads the database.
					context.Response.Write("<div id=div_philosophy class=divlabel>Philosophy Statement:<br><textarea name=philosophy id=education class=custom>dfasdf</textarea></div>");
					context.Response.Write("<div id=div_classtime class=divlabel><br>Class Meet:<br><textarea name=classMeet id=classMeet class=custom1>dfasdf</textarea></div>");
					context.Response.Write("<div id=div_classLink class=divlabel><br>Syllabus:<br><select name=syllabus id=syllabus value=\"\" size=6></select></div>");			
					context.Response.Write("<div id=div_syllabusLocation class=divlabel>syllabus Location:<input type=file name=syllabusLocation id=syllabusLocation class=custom2></input><input type=submit name=btnAdd id=btnAdd class=button value=\"Add\" onclick=\"addtoSelection(document.getElementById('syllabus'),document.getElementById('syllabusLocation'),true);\"></div>");
					context.Response.Write("<div id=div_classLinkLabel class=divlabel><br>Other Links: Add</div>");				
					context.Response.Write("<div id=div_classLinkValue class=divlabel><input type=text name=classLinkValue id=classLinkValue class=custom2></input><input type=submit name=btnAddLink id=btnAddLink class=button value=\"Add\" onclick=\"addtoSelection(document.getElementById('selCourseLink'),document.getElementById('classLinkValue'),false);\"></div>");
					context.Response.Write("<div id=div_classLink class=divlabel><select  name=selCourseLink id=selCourseLink value=\"\" size=6></select></div>");					
					context.Response.Write("<div id=div_submit class=divbutton ><input type=submit name=btnSubmit id=btnSubmit class=button value=\"Save\"></div>");
				
		}
		//*****************************************************************************
		//*****************************************************************************
		//*****************************************************************************
		private void buildEditVerticalMenu(string rootPath, string cdirectory, 
							bool isRoot, HttpContext context) {
				
			// Lists the subfolders of rootPath joined with cdirectory. A missing directory leaves
			// only the three fixed menu items.
			string userdirPath = rootPath + "\\" + cdirectory;
			string fname;
			string courseid=cdirectory;
			
			// Every entry calls submitEditPage with its targetPg. An empty target means the
			// homepage and "File Upload" means the upload page.
			context.Response.Write("<div id=divVNavigator><div class=NavLink onclick=\"pageloadnew('_self','http://mathsci.elmeza.edu')\">Up</div>");
			context.Response.Write("<div class=NavLink targetPg=\"\" onclick=\"submitEditPage(this)\">My Homepage</div>");
			context.Response.Write("<div class=NavLink targetPg=\"File Upload\" onclick=\"submitEditPage(this)\">File Upload</div>");
				
			if (Directory.Exists(userdirPath))	{
				String[] subdirEntries = Directory.GetDirectories(userdirPath);
				foreach(String sdirEntry in subdirEntries)
				{
					// Takes the text after the last backslash as the folder name. For example, a
					// path ending in "\Courses\Calc" gives "Calc", which becomes both the target
					// page and the label.
					fname = sdirEntry.Substring(sdirEntry.LastIndexOf("\\")+1);
					courseid=HttpUtility.UrlPathEncode(fname);
					context.Response.Write("\n<div class=NavLink targetPg=\"" 
						+ fname + "\"onclick=\"submitEditPage(this)\">"+fname
						+"</div>");
				}

			}
			context.Response.Write("</div>");
		}
	}
}
