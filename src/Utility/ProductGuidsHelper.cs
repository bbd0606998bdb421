using System.Collections.Generic;

namespace JaldeBex.Utility
{
    /// <summary>
    /// Installer product codes, without braces: the product itself under WinPerRelease or
    /// WinBizRelease, and one code a state keyed by its installer key. These codes were generated
    /// for this table and are to be replaced by the release's own.
    /// </summary>
    public class ProductGuidsHelper
    {
        private static readonly Dictionary<string, string> personalProductGuids = new Dictionary<string, string>
        {
            { "WinPerRelease", "3EF3D350-0907-44B6-8803-649E204C5A0D" }
        };

        private static readonly Dictionary<string, string> personalStateGuids = new Dictionary<string, string>
        {
            { "walper", "132F8FDA-9164-4025-B7EE-61AA9DE95324" },
            { "wazper", "50494805-95E9-4EC1-8C8A-388E83F0F7C5" },
            { "warper", "D71E406B-6BEF-436B-9394-7437BB342627" },
            { "wcaper", "16AF4310-969B-4614-8AFC-5F266D880F79" },
            { "wcoper", "06D389E8-2517-43F4-96E3-3E4E4AE24DC0" },
            { "wctper", "6F355545-2D4B-40BD-AD78-9090C9774D62" },
            { "wdeper", "0DB805B2-8B4A-4896-BC55-6259AD4585F2" },
            { "wdcper", "32B72C5B-22E1-4226-AED0-3F7B95AE07EB" },
            { "wgaper", "93F26B86-A341-4909-A906-09FAF4BDAB71" },
            { "whiper", "D1EC8B44-19A7-41B2-A8F6-8EBCF6CAADB1" },
            { "widper", "CA071994-29F8-4A1A-A352-B8B79CD8A6A4" },
            { "wilper", "962D85D0-A4C6-4E7F-9CC2-1A7D66DEABB5" },
            { "winper", "ECB47ACB-6A72-4429-B48A-F659E54A8D92" },
            { "wiaper", "DFF5F5C7-335A-4DCD-8BC6-94533332A6E6" },
            { "wksper", "688CC848-3D6C-48DE-9556-98C1A9178C9F" },
            { "wkyper", "53098F54-5D83-431E-9003-D07C8574412B" },
            { "wlaper", "E243D0B9-AB51-4EA6-B73E-5737B30B99EE" },
            { "wmeper", "BD28E5ED-3E14-4612-BC48-4FC85A18EEED" },
            { "wmdper", "0BD92E4B-DBED-4CA9-A806-DBE00C4E7F2D" },
            { "wmaper", "EEB78D04-168C-497E-9705-0C42C6A11425" },
            { "wmiper", "702B3FD8-B02D-4010-875D-C3B63D29371C" },
            { "wmnper", "7D31A8C8-0A75-480D-B19B-10603F4EFA48" },
            { "wmsper", "9F929A08-7DD3-4209-ABF6-C861A6F0B262" },
            { "wmoper", "F4DB84C1-EE4A-4EB7-9F49-0E65EE9A5256" },
            { "wmtper", "41F28E1A-68DB-454C-98D0-E24857F3D499" },
            { "wneper", "9CAFB9C2-6708-4809-8A3B-786DE57B22DC" },
            { "wnjper", "0201046B-F355-406B-9962-FE7077D56178" },
            { "wnmper", "EC48D4AC-5B97-4AA9-8A73-CB4640D3BFF6" },
            { "wnyper", "4DD1DA67-C890-4C0B-A1F1-F65456373D4D" },
            { "wncper", "1C4BCEDA-6CCA-4320-98AE-21BF744668C7" },
            { "wndper", "EE688ED4-0AEE-4FBF-8E94-282DE766871C" },
            { "wohper", "AE191F0A-BAFE-4E82-8FD0-88D8226492A6" },
            { "wokper", "EAA6C7CD-4AB3-4B58-A6A5-99568B1D7B51" },
            { "worper", "5C261EB0-389F-4123-9D45-D7B0E2384F95" },
            { "wpaper", "392147AE-B862-4B40-8D62-646CD2B00B8C" },
            { "wriper", "AFC7051B-2912-48EF-8D2D-63C2564E8BE4" },
            { "wscper", "21572063-3B29-4E9B-AE06-E17A5D12887E" },
            { "wutper", "5705EAA7-A8C6-4601-948F-E13FD8E273E4" },
            { "wvtper", "FDADBBE4-5CC0-4F45-B465-9B2AEA9EF851" },
            { "wvaper", "7E3869ED-37AD-4AE0-AD8C-FB52F58AF391" },
            { "wwvper", "2A455753-5686-4200-BD70-2F558B452E03" },
            { "wwiper", "368FBAF2-BDEB-453F-9708-D3FC30CD0F24" }
        };

        private static readonly Dictionary<string, string> bizProductGuids = new Dictionary<string, string>
        {
            { "WinBizRelease", "BC769523-811B-4817-9971-7318E1BC46BB" }
        };

        private static readonly Dictionary<string, string> bizStateGuids = new Dictionary<string, string>
        {
            { "walbpm", "7508B52A-1433-462E-8C8F-83F392D2C01F" },
            { "wazbpm", "AE6A1219-858B-4FEF-B9D9-2F0C6CBAE6A3" },
            { "warbpm", "031F0006-75B2-4F6C-8FC8-D7D5F6F4C3C7" },
            { "wcabpm", "696A8C94-345A-4DF0-8F06-1718A7AEA284" },
            { "wcobpm", "C9519395-6E52-43D3-96C2-43A9942C9A1A" },
            { "wctbpm", "3E1F814E-A6F3-40BF-9E76-F21C2C525077" },
            { "wdebpm", "C035A12A-149F-4602-AB4A-8EC8DC14FBB4" },
            { "wdcbpm", "C7DDD5AD-3FA4-4915-8010-DAAEA5938491" },
            { "wgabpm", "83FD2FCA-CB62-4D35-81D8-3C9D7A5ECAF3" },
            { "whibpm", "27120171-A2D0-460D-8FAC-067D0998A242" },
            { "widbpm", "13937B3F-5DFD-4F1C-86C0-1B0812DE71B8" },
            { "wilbpm", "570DCDF5-40A7-438A-B728-490F3DCA9F84" },
            { "winbpm", "1DED02A5-95CB-4E12-B9F2-83D3F32375D1" },
            { "wiabpm", "4CBB0882-0380-4C40-9B95-C0619CA61607" },
            { "wksbpm", "A11FBAC0-D8B8-44D0-96EB-04A3419598F4" },
            { "wkybpm", "073B1BE3-0BCA-45D7-8FAF-DC0F97024A2A" },
            { "wlabpm", "CA5A415D-2286-458B-9D06-193D21175043" },
            { "wmebpm", "A219F00B-CFFF-4666-A144-875797E1A0D5" },
            { "wmdbpm", "0218E148-600F-4010-BED5-66551A73929B" },
            { "wmabpm", "62F2B1A6-8E9D-4694-A911-AF7FC758DAAD" },
            { "wmibpm", "269B2EEF-8C05-408F-98F7-2254C5C7244E" },
            { "wmnbpm", "2FDB54FC-3619-4AE3-B95F-B69B90F313CE" },
            { "wmsbpm", "B260B404-200B-4DFC-A821-C66CE8C38A4A" },
            { "wmobpm", "AC56F534-2041-4639-A405-F7345E273E9C" },
            { "wmtbpm", "CDB2418B-CA64-49F5-B54A-EBFD43FEAF61" },
            { "wnebpm", "86914B13-FA48-4E0B-8B2C-7D62FA746AA7" },
            { "wnjbpm", "5AC4C619-FA93-4979-9482-B107CCE32D0E" },
            { "wnmbpm", "264999AD-0DA8-4137-B179-C22231E18595" },
            { "wnybpm", "50A8468A-7C82-4111-AA89-91D3BEA30399" },
            { "wncbpm", "59026B27-F511-4D7C-885D-538FA470FAFE" },
            { "wndbpm", "F5C6B856-878C-49A5-BAFF-9F726AE67D12" },
            { "wohbpm", "E02C6B60-F7DD-4FFF-A58A-7C8C2F90B11B" },
            { "wokbpm", "83588080-9350-4A72-8B1E-744B9CAD62CE" },
            { "worbpm", "D6A2BCD7-20A0-4BE8-B645-9EAD46FB6393" },
            { "wpabpm", "D9C535A8-0669-4DA3-8F32-324E916D180B" },
            { "wribpm", "58422B9A-7808-4EDB-99F3-97132DCCE919" },
            { "wscbpm", "FAAD3695-89D7-4899-ABF1-6E8D8867D16C" },
            { "wutbpm", "CA53829A-3E72-4479-8A40-4E0B72AAE038" },
            { "wvtbpm", "99EEFAF1-2892-416A-B28C-90370B1507FE" },
            { "wvabpm", "DD31A74A-E67F-4CBD-AF3D-CC9CA630D22C" },
            { "wwvbpm", "E2B539AA-7D0A-40F7-9FDE-6FD9F0C25249" },
            { "wwibpm", "6DDE77B3-BF2B-48F5-8AD9-61B03AD1297C" }
        };

        /// <summary>
        /// The state codes when isStates is true, else the product code.
        /// </summary>
        public Dictionary<string, string> GetPersonalProductGuids(bool isStates)
        {
            return isStates ? personalStateGuids : personalProductGuids;
        }

        /// <summary>
        /// The state codes when isStates is true, else the product code.
        /// </summary>
        public Dictionary<string, string> GetBizProductGuids(bool isStates)
        {
            return isStates ? bizStateGuids : bizProductGuids;
        }
    }
}
