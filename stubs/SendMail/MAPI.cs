// Stand-in for the Simple MAPI mail client (SendMail.MAPI). Instead of opening the default mail
// program with the new message, SendMailPopup writes the message (recipients, subject, body and
// each attachment as a MIME part) as a .eml file into the folder "Outbox" under the user's temp
// folder, from where a mail program opens and sends it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SendMail
{
    public class MAPI
    {
        private readonly List<string> recipientsTo = new List<string>();
        private readonly List<string> attachments = new List<string>();

        public void AddRecipientTo(string email)
        {
            recipientsTo.Add(email);
        }

        public void AddAttachment(string path)
        {
            attachments.Add(path);
        }

        public void SendMailPopup(string subject, string body)
        {
            string boundary = "part_" + Guid.NewGuid().ToString("N");
            var mail = new StringBuilder();
            mail.Append("To: " + string.Join(", ", recipientsTo) + "\r\n");
            mail.Append("Subject: " + subject + "\r\n");
            mail.Append("X-Unsent: 1\r\nMIME-Version: 1.0\r\n");
            mail.Append("Content-Type: multipart/mixed; boundary=\"" + boundary + "\"\r\n\r\n");
            mail.Append("--" + boundary + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Transfer-Encoding: 8bit\r\n\r\n");
            mail.Append(body + "\r\n");
            foreach (string path in attachments)
            {
                string name = Path.GetFileName(path);
                mail.Append("--" + boundary + "\r\nContent-Type: application/octet-stream; name=\"" + name + "\"\r\n");
                mail.Append("Content-Transfer-Encoding: base64\r\nContent-Disposition: attachment; filename=\"" + name + "\"\r\n\r\n");
                mail.Append(Convert.ToBase64String(File.ReadAllBytes(path), Base64FormattingOptions.InsertLineBreaks) + "\r\n");
            }
            mail.Append("--" + boundary + "--\r\n");

            string outbox = Path.Combine(Path.GetTempPath(), "Outbox");
            Directory.CreateDirectory(outbox);
            File.WriteAllText(Path.Combine(outbox, "mail_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".eml"), mail.ToString(), new UTF8Encoding(false));
        }
    }
}
