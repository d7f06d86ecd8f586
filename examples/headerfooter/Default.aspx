<%@ Page Language="C#" %>
<p>This is the example page's own text, between the module's header and footer.</p>
