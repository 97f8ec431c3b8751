/*
 * Provides static helpers that pull email addresses, quoted strings, IP-like text and GUID-like
 * text out of strings, and check an email address. The static constructor builds four shared
 * case-insensitive Regex objects that the find methods reuse; validEmailAddress and
 * getIdentityFromSubject instead build a new Regex on every call. Each find method walks every
 * match with NextMatch and every capture of every group. findEmailAddresses and findNames collect
 * distinct trimmed captures, while findIPAddress and findGuid return the first trimmed capture, or
 * null when nothing matches.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using File2;

namespace PELDEBEX.Library.CommonLibrary
{
    ///<summary>
    ///Some neat static Regular Expression helper methods.
    ///</summary>
    public class RegEx
    {
        private const string EmailPattern = "\\w[-._\\w]*\\w@\\w[-._\\w]*\\w\\.\\w{2,9}";
        private const string QuotedStringPattern = "\\x22[^\\x22]*\\x22";
        private const string GuidPattern = "\\{?[a-fA-F\\d]{1,8}-(?:[a-fA-F\\d]{1,4}-){3}[a-fA-F\\d]{1,12}\\}?";
        private const string IPAddressPattern = "\\b\\d{1,3}\\.\\d{1,3}\\.\\d{1,3}\\.\\d{1,3}\\b";
        /// <summary>
        /// Set once in the static constructor and shared by every call to the find methods, so no
        /// method here builds its own copy.
        /// </summary>
        private static readonly Regex emailRegex;
        private static readonly Regex quotedStringRegex;
        private static readonly Regex guidRegex;
        private static readonly Regex ipAddressRegex;

        /// <summary>
        /// Runs once before the class is first used; all four shared regexes get
        /// RegexOptions.IgnoreCase.
        /// </summary>
        static RegEx()
        {
            emailRegex = new Regex(f.p("XABiAFwAdwArAFwAYgBcAC4AKAA/ADoAXAB3AFwAYgB8ACcAXAArAHwALQB8AFwALgB8ACgAXAB3AHwALQB8ACcAfABcAC4AfAAoAFwAdwDhgosA4Y5c5Y20LQBcAHcA5IPX5KCrAC0A5YuSMwCOkvMAzbc="), RegexOptions.IgnoreCase);
            quotedStringRegex = new Regex(f.p("XAB4ADIAMgBbAF4AXAB4ADIAMgBdACoAXAB4ADIAMgA="), RegexOptions.IgnoreCase);
            guidRegex = new Regex(f.p("AXAB7ACgAXAB3AHsAOAAsADEANgB9AC0AKQAqAFwAdwB7ADgALAAxADYAfQBcAGIA35GK5Y+D5YeF4J6h5Z25AmEQPwDlkI0A5YG1AOS3qwDgvK0A4JWpAOaz0gDlloMA5Z+N5Z+v64KN3xU+4Lm24NGg4PWN5ZmZ4OOi4Iar4OSD4J2NQN+5ryHoi7Su6qiA6JWW6KaR4J2LAeaMgQDngZTjgYwA6aOC44OlAOqwgTzgj7zkjK/liIThn5TirqkA6J6SA1vYtNqJ4Lm05Yas6Zum5Y2o7qW+7Aja2vDbhaXlqZvliojbq5rov6jlmp7pmJzlgIXei7nhi6nljKzljJvlkYxN5pqJ5KC266K76oCz77Ys4Jut4oub4oul2rLbp+C9sdmE5oCm5ZKw5pK75Yei5YSw5pCs6JGU6Z2Q6J+I5rWD구ORgLQsTjJvuC8g8Go3r/gvYLZtuSDoOGsq+C5nF3agd2C2Y/gs4XiiLnihrbhhpTgt4Pvip3vhpHvpJpu4by+zbovT+CznOC0suC9nO+olO+ur8GF4oiL4oio77qr4pmk4oui4pmq7Iu55byM76q35b+u5aO65qyo4ou65ouf5YG05p2V6aOS6aOT55C/57ud6JKG5ZCK6ZKD5aqf6buN6bG8JELguYXvkKnvmYjvuLrvgpLvvoHvoprjm77igo3to5TigqLtjqHtjrjnoa/do47iv6bojL3ihIHihoXihbXvralhemHfnl3gnokB6L2dNHPZqjLkhbflspJy5beCeeeUg+S9gOW+p+WFkOeZneeZheS8leS+veW/v+aXk+aXruazleazsOS9kuS8r+S8snLkubPljrvkuaLkuoDogJLpibTpkbDpkoXlmosz5ZyV5Zqm6Zul6JWR55Wj55Wl55Oj55S15pyL44Ko4qqf4qq+4qq84qq+AuOVu+Wqg+qsjOua3eKagOuKgOqgrOG+kn/rsovjg43qsqTjja6h5ayn5puq77GB5pmp5pqs5pqu5pup6aOC6YK1cuaggeaZuumEkOmEnuWkgui7j+mBpeWkguams+Wlj+Wmn+WmoeWmpuWnjOWnteWnueWxseePnuePuuiMqeiaj+illOiqrOiwpOelm+WzhuWyuuWyu+WzqeWQjOWJhOWJheWJguWHlQZqsKBssLFyDuusv+izveWCfOWEhOWKheWFkuWIueWIu+WIv+WUtzblko/llrDlmIvlmIrlm6zll5rppK4m5p2L5p2x5p+A5p2+5p6X5riI5rqDJ+a9lRnvorgX4p+559qw2bjZt9q92qDbouCer+WHouWIu+WJnOaeu+aGjOaetQhD5omq5otp5oil5o6z5o+W5o+46YOO4aujBeaXpeaXqeaXq+aNneaTova2luS4gOS4gu6JnOS5q+mxkOacjuS4u+S4ueS8oOS9v+S9jO+lhuS7t+S7reS8ieK2k+S8lOS8teS8uOS8uOS8uuK2nZCf4pG146u6zp7DhH7mr6PooI3vtr8C5Ymx6Ziv75GE4ZCp5pW35pW56K2CU+2eguaVvOaVvu+1nO+3k+6UrOScpOeDv2DuraoE5Ymn5oWV5pac5pex5pmy5bKr5bKx5ryo5py+5oGw5oWu5a6e5Yqn5YuJ5rGb5rGg77GD55+xfnrssrPlhbDlhbblh5Lojo0y77608by47YSxcj/mu5nigYPll4bvsZjig7flk6jltb7loY3nkp7nlK/nlLfnlKjnlanjga7iiaHokLvihZjvqF7DmeG8kMahyojtiLPjg4/to7Tum8e14paC5aObCeW0muW0p+a6sehqjbuk5b2F67WA55C954K65oyC67Gj44Op5a616ICA6ICt5aCP5brE5bWx5bWq5b281Ja84oqH5YGW5Yim5YmC5YuU5ZyG5Y2B5Y2D5Y+C5ZKJ4oyl4pSQ4omgx4/tlrDlmIDlmoTlmojlor7lvLTmhaHmh7TkuInkuJbkuI7kuZjolZnok6Dol4HniqrmhIgK6It57qWB5aSH5aCx5aOs5aWS5aawA+Wlg+Wlj+aHm+aMueaXoOaXpuaXriHprZLppbfppYjpsaPlronlrr3lv5vmkZDoj5HogqThtZnvv4gN57mY6Zaj6Zir6b+g6b6W776z77691Y5v66Ws66yr6qKr66aC8IaqjOmbpuS0t+S4iOWJj+aTriLip7XitZPilZHnqprph4PpiY3ov6zpmarpmanpmq3pmrDpmq0O0YsA57O7vdG/0rfqqJDG4NCc5aOT672f77+H6JuZBGFy0a/plojCiADLmsuG5ZmI5ZmS5ZmT5ZqR5ZuV5Zux5b2K5b6D5b6E5b6g5pKV5pize6OA77+g7Y2f5pW9IumqpfuDhFrigpPniY3nirDgrqzni4TniqnjlIHmqostACUA5Y2W/uG1mvyBkP60kP6jpP7ivYIN6Lig6LCz6YODJQDpv60A66WoAO2ahf79pP6nvP62oPyCvfyDhvyJgVb9ov6jhP6kuP50jP6wgf6NvP6Rsf6ujf644oSz66uRdvmGo++GpfiguP6vnv6Lng3ouJXmlazminkA4qiYAOKWggziur7mh5rmib/su7HgrZnni6A84Yas8JGvsV4A8L66AOOUpuacqg=="), RegexOptions.IgnoreCase);
            ipAddressRegex = new Regex(f.p("XABiAFwAZAB7ADEALAAzAH0AXAAuAFwAZAB7ADEALAAzAH0AXAAuAFwAZAB7ADEALAAzAH0AXAAuAFwAZAB7ADEALAAzAH0AXABiAA=="), RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// check to see if the email address passed is valid format.
        /// </summary>
        /// <param name="address">email address to parse</param>
        /// <returns>true or false</returns>
        public static bool validEmailAddress(string address)
        {
            // Builds a fresh Regex from its own pattern on every call rather than using
            // emailRegex, so changing emailRegex does not change this check.
            var workerObject = new Regex(f.p("ZAB4ADIAagB9FHEA0IHWqgkUWeOBjC4jCTkAEeiLtK4T6IaU6Iao6IaW6IaV6IaZ6IaY1aZYnVPkkbbri5rkqpDnpL7qnZfsua8BIzTHg+C1iOGLqQIM5I2I5YGl5oeIAcmP1puY4IS+AyzlgKAD8Yme45ms4rOF4YKmBeGGvOGGreOniuazpQTTpdq64Le1BDI7cwfbl9G/6Z6pBePZidin1IXjmoHlr4ojHxnqgKbrr7gZxJdy6ZWK5ZWY5Yem5Z6B5Zeu5Zew5Zen5Zer5Z217b2w3yA5qo544Yyl37qy3KSg3K6v3KW34o2Y6ZGW4K++6Z2l55Ct4q2u4q2t5A0CCg=="));
            
            // Perform the match
            Match m = workerObject.Match(address);
            // True if Match finds the pattern at any position in address; a null address makes
            // Match throw ArgumentNullException.
            return m.Success;
        }

        /// <summary>
        /// Uses a regular expression to find and return email addresses in a given string
        /// </summary>
        /// <param name="str">string to search</param>
        /// <returns>array of the distinct email addresses found, trimmed and in lower case</returns>
        public static string[] findEmailAddresses(string str)
        {

            // Holds distinct results in first-seen order; Contains is a linear search, so each new
            // capture is compared with every earlier one.
            ArrayList arr = new ArrayList();
            var m = emailRegex.Match(str);

            while (m.Success)
            {
                // m.Groups starts with group 0, the whole match, followed by any numbered groups,
                // so captures of every group are collected, not only whole matches.
                foreach (Group grp in m.Groups)
                {
                    foreach (Capture c in grp.Captures)
                    {
                        string s = str.Substring(c.Index, c.Length).ToLower().Trim();

                        if (!arr.Contains(s)) arr.Add(s);
                    }

                }
                // Advances past the current match; the loop stops once NextMatch fails.
                m = m.NextMatch();
            }

            // Order follows first appearance in str; with no match the result is an empty array,
            // not null.
            return (string[])arr.ToArray(typeof(string));
        }

        /// <summary>
        /// Collects the distinct, non-empty quoted strings from str, strips surrounding quotes and
        /// blanks, and joins them with a separator; if there are none, it returns str unchanged.
        /// </summary>
        public static string findNames(string str)
        {
            ArrayList names = new ArrayList();
            var m = quotedStringRegex.Match(str);

            string lastName;
            while (m.Success)
            {
                foreach (Group grp in m.Groups)
                {
                    foreach (Capture c in grp.Captures)
                    {
                        lastName = str.Substring(c.Index, c.Length);

                        // Example: a capture made of a quote, a space, Ann and a quote becomes
                        // Ann; a capture of only quotes and blanks becomes empty and is skipped
                        // below.
                        lastName = lastName.TrimStart(new char[] { '\'', '\"', ' ', '\t' }).TrimEnd(new char[] { '\'', '\"', ' ', '\t' });

                        //do we have this guy already?
                        if (lastName.Length != 0 && !names.Contains(lastName))
                        {
                            names.Add(lastName);
                        }
                    }
                }

                m = m.NextMatch();
            }

            //no quoted names found, hand back the original text
            if (names.Count == 0)
            {
                // Because the input comes back whole, the return value alone does not show whether
                // any names were found.
                return str;
            }

            System.Text.StringBuilder output = new System.Text.StringBuilder();
            foreach (string n in names)
            {
                // The separator goes only between names: for the captures Ann, Bob and Ann, the
                // output is Ann, then the separator, then Bob, because the second Ann was skipped
                // as a duplicate.
                if (output.Length != 0)
                {
                    output.Append(f.p("OwAgAA=="));
                }
                output.Append(n);
            }

            return output.ToString();
        }

        /// <summary>
        /// Returns the first capture from ipAddressRegex, trimmed of quotes and blanks, or null
        /// when there is no match.
        /// </summary>
        public static string findIPAddress(string str)
        {
            var m = ipAddressRegex.Match(str);
            while (m.Success)
            {
                foreach (Group grp in m.Groups)
                {
                    foreach (Capture c in grp.Captures)
                    {
                        string ipAddress = str.Substring(c.Index, c.Length);
                        ipAddress = ipAddress.TrimStart(new char[] { '\'', '\"', ' ', '\t' });
                        ipAddress = ipAddress.TrimEnd(new char[] { '\'', '\"', ' ', '\t' });
                        // Returns on the very first capture, which is group 0 of the first match,
                        // so any later addresses in str are ignored.
                        return ipAddress;
                    }
                }
                m = m.NextMatch();
            }
            return null;
        }

        /// <summary>
        /// Works the same way as findIPAddress but uses guidRegex: it returns the first trimmed
        /// capture, or null.
        /// </summary>
        public static string findGuid(string str)
        {
            var m = guidRegex.Match(str);
            while (m.Success)
            {
                foreach (Group grp in m.Groups)
                {
                    foreach (Capture c in grp.Captures)
                    {
                        string guid = str.Substring(c.Index, c.Length);
                        guid = guid.TrimStart(new char[] { '\'', '\"', ' ', '\t' });
                        guid = guid.TrimEnd(new char[] { '\'', '\"', ' ', '\t' });
                        // Only the first GUID-like text is returned, and its braces or case are
                        // left as they appear in str.
                        return guid;
                    }
                }
                m = m.NextMatch();
            }

            return null;

        }
        /// <summary>
        /// Returns the first text in subject that matches a pattern built on each call; unlike the
        /// shared regexes, this one has no IgnoreCase option.
        /// </summary>
        public static string getIdentityFromSubject(string subject)
        {
            string pattern = f.p("WwBhAC0AZgBBAC0ARgBcAGQAXQB7ADgAfQAtAFsAYQAtAGYAQQAtAEYAXABkAF0AewA0AH0ALQBbAGEALQBmAEEALQBGAFwAZABdAHsANAB9AC0AWwBhAC0AZgBBAC0ARgBcAGQAXQB7ADQAfQAtAFsAYQAtAGYAQQAtAEYAXABkAF0AewAxADIAfQA=");
            var r = new Regex(pattern);
            // Match.ToString gives the matched text, or an empty string when nothing matches, so
            // callers get an empty string rather than the null that findGuid returns.
            return r.Match(subject).ToString();
        }
    }
}
