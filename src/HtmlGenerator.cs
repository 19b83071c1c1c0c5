/*
 * Turns a ListView into a printable HTML page: a heading, a paragraph of text, and a table built
 * from the column headers and each row's cells. The page is written as UTF-8 to one fixed file in
 * the data folder, whose path is returned.
 */
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace Obmero
{
    public static class HtmlGenerator
    {
        /// <summary>
        /// Writes the list, with its column headers and its rows in the order shown, as a UTF-8 page
        /// in the data folder, and returns the page's full path.
        /// </summary>
        public static string GenerateHtmlByListView(ListView lv, string title, string text)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<!DOCTYPE html>");
            // HtmlEncode turns <, > and & into entities, so titles and cell text show literally
            // instead of being read as markup.
            sb.AppendLine("<html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(title) + "</title></head><body>");
            sb.AppendLine("<h1>" + WebUtility.HtmlEncode(title) + "</h1>");
            sb.AppendLine("<p>" + WebUtility.HtmlEncode(text) + "</p>");
            sb.AppendLine("<table border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
            sb.Append("<tr>");
            foreach (ColumnHeader ch in lv.Columns)
                sb.Append("<th>" + WebUtility.HtmlEncode(ch.Text) + "</th>");
            sb.AppendLine("</tr>");
            foreach (ListViewItem item in lv.Items)
            {
                sb.Append("<tr>");
                // SubItems[0] is the item's own text, so the first cell is the row's label; a row
                // with fewer sub-items than columns gives a shorter table row.
                foreach (ListViewItem.ListViewSubItem si in item.SubItems)
                    sb.Append("<td>" + WebUtility.HtmlEncode(si.Text) + "</td>");
                sb.AppendLine("</tr>");
            }
            sb.AppendLine("</table></body></html>");

            // The name is fixed, so each call overwrites the page from the previous call.
            string fileName = db.Inst.curDir + "data/wydruk.html";
            db.CheckPath(fileName);
            File.WriteAllText(fileName, sb.ToString(), Encoding.UTF8);
            return fileName;
        }
    }
}
