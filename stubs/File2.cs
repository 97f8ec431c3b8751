// Stand-in for the obfuscator's string helper (File2.f.p), which no registry serves.
// It decodes nothing: each string is handed back unchanged.
namespace File2
{
    public static class f
    {
        public static string p(string s)
        {
            return s;
        }
    }
}
