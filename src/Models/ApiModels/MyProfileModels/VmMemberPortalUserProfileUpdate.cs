/*
 * An editable profile for two-way binding. Every editable field raises PropertyChanged under its
 * own name through Set. OldUserName and TimeZoneList are plain properties, so changes to them are
 * not announced.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DaltaFen.Code.Constants;

namespace DaltaFen.Models.ApiModels.MyProfileModels
{
    public class VmMemberPortalUserProfileUpdate : INotifyPropertyChanged
    {
        string _userName, _email, _phone, _password, _confirmPassword, _skillLevel, _timeZoneId, _timeZoneName;
        bool _receiveEmails, _receiveMatchProposals;

        public event PropertyChangedEventHandler PropertyChanged;

        public string OldUserName { get; set; }
        public IList<SelectListItem> TimeZoneList { get; set; }

        public string UserName { get => _userName; set => Set(ref _userName, value); }
        public string Email { get => _email; set => Set(ref _email, value); }
        public string Phone { get => _phone; set => Set(ref _phone, value); }
        public string Password { get => _password; set => Set(ref _password, value); }
        public string ConfirmPassword { get => _confirmPassword; set => Set(ref _confirmPassword, value); }
        public bool ReceiveEmails { get => _receiveEmails; set => Set(ref _receiveEmails, value); }
        public bool ReceiveMatchProposals { get => _receiveMatchProposals; set => Set(ref _receiveMatchProposals, value); }
        public string SkillLevel { get => _skillLevel; set => Set(ref _skillLevel, value); }
        /// <summary>
        /// TimeZoneId and TimeZoneName are set independently. Neither one updates the other or
        /// looks anything up in TimeZoneList.
        /// </summary>
        public string TimeZoneId { get => _timeZoneId; set => Set(ref _timeZoneId, value); }
        public string TimeZoneName { get => _timeZoneName; set => Set(ref _timeZoneName, value); }

        /// <summary>
        /// Raises the event even when the new value equals the old one. CallerMemberName supplies
        /// the property name; for example, setting Email raises "Email".
        /// </summary>
        void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
