/* Stand-in für Windows' User32.dll unter Mono: nur RegisterWindowMessageA, das
   Ets3Helper aufruft. Gibt wie Windows für jeden Namen eine feste Nummer aus 0xC000-0xFFFF. */
unsigned int RegisterWindowMessageA(const char *sName)
{
    unsigned int nHash = 5381;
    while (*sName)
    {
        nHash = nHash * 33 + (unsigned char)*sName++;
    }
    return 0xC000 + nHash % 0x4000;
}
