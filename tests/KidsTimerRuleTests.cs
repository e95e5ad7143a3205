/*
 * Exercises the kids-timer view models and formatting helpers with a Context that has no router,
 * so every check runs in memory. Two helpers build day-flag lists and a device under edit. Each
 * fact drives a dialog view model by setting its fields or pressing its buttons, then reads
 * InputError, the OK command's state, or the edited device back from the shared Context. Since no
 * request is sent, the facts cover display texts, input checks, and how a dialog writes its choice
 * into Context.deviceInfo_edit.
 */
using System.Collections.Generic;
using System.Linq;
using MileRa.ViewModels;
using MileRa.ViewModels.KidsTimer2;
using MileRa.ViewModels.Validation;
using Xunit;
using static MileRa.Apis.ApiValues;

namespace MileRa.Tests
{
    /// <summary>
    /// The kids-timer rules without a router: display texts, the dialogs' checks, the licence key format.
    /// </summary>
    public class KidsTimerRuleTests
    {
        /// <summary>
        /// Turns a flag string into one boolean per character: '1' gives true and any other
        /// character false. For example, "0101000" yields seven flags with only positions 1 and 3
        /// set.
        /// </summary>
        static List<bool> Days(string flags) { return flags.Select(a => a == '1').ToList(); }

        /// <summary>
        /// Builds a router-less Context whose deviceInfo_edit carries only a timer recommend,
        /// because the timer, schedule and repeat dialogs read and write that object.
        /// </summary>
        static Context Editing(string limit, string start, string stop, string days)
        {
            var context = new Context(null);
            context.deviceInfo_edit = new Device { recommend = new Recommend { timer = new Timer { limit = limit, start = start, stop = stop, day = Days(days) } } };
            return context;
        }

        [Fact]
        public void DisplayTexts()
        {
            // Each seven-flag string maps to one repeat text. The last case shows that a partial
            // set lists each chosen day followed by a space, so two set flags give two entries.
            Assert.Equal(new[] { "毎日", "休日", "平日", "月 水 " },
                new[] { "1111111", "1000001", "0111110", "0101000" }.Select(a => FormatForDisplay.getDisRepeat(Days(a))));
            // getDisTimer takes an hours:minutes string and spells it out; a bare number such as
            // "90" comes back as an empty string.
            Assert.Equal(new[] { "1時間30分", "" }, new[] { FormatForDisplay.getDisTimer("1:30"), FormatForDisplay.getDisTimer("90") });
            Assert.Equal("7時間00分から\r\n21時間30分まで", FormatForDisplay.getDisplaySchedule("7:00", "21:30"));
            // The page type, not the time, picks the text: the unlimited and prohibited list pages
            // ignore "0:45", and an empty time on the timer list yields an empty string.
            Assert.Equal(new[] { "残り時間　0時間45分", "無制限", "通信禁止", "" }, new[] {
                FormatForDisplay.getRemainingTime("0:45", PageType.KidsTimer2_DeviceList),
                FormatForDisplay.getRemainingTime("0:45", PageType.KidsTimer2_DeviceList_unlimited),
                FormatForDisplay.getRemainingTime("0:45", PageType.KidsTimer2_DeviceList_prohibited),
                FormatForDisplay.getRemainingTime("", PageType.KidsTimer2_DeviceList) });
            Assert.Equal(new[] { "Nintendo 3DS", "Playstation Vita", "Wii U", "Wi-Fi機器" },
                new[] { "3DS", "PS", "Wii", "Other" }.Select(FormatForDisplay.getDeviceTypeForDisplay));
            // getDeviceType reverses getDeviceTypeForDisplay for these four codes, so a round trip
            // through both returns the original code.
            Assert.Equal(new[] { "3DS", "PS", "Wii", "Other" },
                new[] { "Nintendo 3DS", "Playstation Vita", "Wii U", "Wi-Fi機器" }.Select(FormatForDisplay.getDeviceType));
            // getLimit joins hour and minutes with a colon. An empty hour gives "0:00", which
            // drops the minutes as well.
            Assert.Equal(new[] { "2:05", "0:00" }, new[] { FormatForDisplay.getLimit("2", "05"), FormatForDisplay.getLimit("", "05") });
        }

        [Fact]
        public void TimerScheduleAndRepeatRefuseAnEmptyOrInvalidChoice()
        {
            // All seven day flags are off, so the timer and schedule dialogs start valid while the
            // repeat dialog below starts with an error.
            var context = Editing("1:00", "7:00", "19:00", "0000000");
            var timer = new TimerViewModel(context);
            Assert.Equal("", timer.InputError);
            // Hour 0 combined with the minutes 00 taken from "1:00" makes a zero limit. It is
            // refused, and the OK command is disabled.
            timer.hour = "0";
            Assert.Equal("0時間00分は設定できません。", timer.InputError);
            Assert.False(timer.RightButtonCommand.CanExecute(null));
            timer.min = "05";
            Assert.Equal("", timer.InputError);
            // A null field is reported as unset in place of any range message.
            timer.hour = null;
            Assert.Equal("設定してください。", timer.InputError);

            var schedule = new ScheduleViewModel(context);
            Assert.Equal("", schedule.InputError);
            // The start stays at 7:00, so moving the end hour to 7 makes start and end equal,
            // which is refused; the end of 7:01 set next passes.
            schedule.hour2 = "7";
            Assert.Equal("開始時間は終了時間より短くなるように設定してください。", schedule.InputError); // 7:00 to 7:00
            schedule.min2 = "01";
            Assert.Equal("", schedule.InputError);
            schedule.min1 = null;
            Assert.Equal("設定してください。", schedule.InputError);
            Assert.False(schedule.RightButtonCommand.CanExecute(null));

            // Built on the same context, so this dialog starts from the seven cleared flags set up
            // by Editing.
            var repeat = new RepeatViewModel(context);
            Assert.Equal("必ず１つは選択してください。", repeat.InputError);
            // listBtn takes the position as a string; pressing "3" sets flag 3.
            repeat.listBtn("3");
            Assert.True(repeat.check[3]); // the view reads the flags again after each press
            Assert.Equal("", repeat.InputError);
            // OK writes the dialog's flags into the edited device's timer, so its days become
            // 0001000.
            repeat.RightButton();
            Assert.Equal(Days("0001000"), context.deviceInfo_edit.recommend.timer.day);
        }

        [Fact]
        public void LicenceKeyFormatCheck()
        {
            // Empty input is reported first, then a wrong length. The three keys in the loop are
            // all twelve characters long but fail the format: one by its prefix, one by its third
            // character, and one by a hyphen.
            Assert.Equal("ライセンスキーは入力必須です。", Validations.checkLicenseKey(""));
            Assert.Equal("ライセンスキーは12桁で入力してください。", Validations.checkLicenseKey("EL1"));
            foreach (var key in new[] { "XX1000000000", "EL2000000000", "EL1-00000000" })
                Assert.Equal("ライセンスキーは半角英数字で入力してください。(ELから始まる12文字)", Validations.checkLicenseKey(key));
        }

        [Fact]
        public void FilterAndPresetDialogsMarkTheDevicesEntryAndSaveTheLastChoice()
        {
            var context = new Context(null);
            // The edited device holds preset 1 and filter 21. The dialog finds the filter by id,
            // so list position 1 is marked.
            context.deviceInfo_edit = new Device { recommend = new Recommend { id = 1, filter = new Filter { id = 21 } } };
            var filters = new List<Filter> { new Filter { id = 20, name = "SNS" }, new Filter { id = 21, name = "ゲーム" }, new Filter { id = 22, name = "動画" } };
            var dialog = new FilterViewModel(context, filters);
            // radio has six slots although only three filters are given, and the unused slots stay
            // false.
            Assert.Equal(new[] { false, true, false, false, false, false }, dialog.radio);
            // OK with no new press copies the marked entry into the device's filter, both its name
            // and its enabled flag.
            dialog.RightButton();
            Assert.Equal("ゲーム", context.deviceInfo_edit.recommend.filter.name);
            Assert.True(context.deviceInfo_edit.recommend.filter.enabled);
            // A fresh dialog opens on the stored choice, and listBtn("2") then picks the third
            // filter, whose name is what gets saved.
            dialog = new FilterViewModel(context, filters);
            dialog.listBtn("2");
            dialog.RightButton();
            Assert.Equal("動画", context.deviceInfo_edit.recommend.filter.name);

            var presets = new List<Recommend> { new Recommend { id = 0, name = "小学生" }, new Recommend { id = 1, name = "中学生" }, new Recommend { id = 2, name = "高校生" } };
            var preset = new RecommendViewModel(context, presets); // 中学生 marked
            // Position 2 selects the third preset, and OK copies its name into the device's
            // recommend.
            preset.listBtn("2");
            preset.RightButton();
            Assert.Equal("高校生", context.deviceInfo_edit.recommend.name);
        }

        [Fact]
        public void DeviceListScrollsBeforeAnyFetch()
        {
            var context = new Context(null) { current = PageType.KidsTimer2_DeviceList };
            var list = new DeviceListViewModel(context); // no router: nothing is fetched
            // Scrolling while no devices are loaded leaves the first slot empty and does not
            // throw.
            list.BtnScroll();
            Assert.Null(list.Device1.Name);
        }
    }
}
