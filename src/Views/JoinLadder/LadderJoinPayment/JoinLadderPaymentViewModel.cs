/*
 * Holds the ladder being joined and a card object for the payment page, and passes a paid join
 * request straight to the shared API manager, returning its wrapped response unchanged.
 */
using System;
using System.Threading.Tasks;
using DaltaFen.Code.Constants;
using DaltaFen.Code.Exceptions;
using DaltaFen.Models.ApiModels.Base;
using DaltaFen.Stripe;
using DaltaFen.ViewModels;
using DaltaFen.Views.JoinLadder.ViewModels;

namespace DaltaFen.Views.JoinLadder.LadderJoinPayment
{
    public class JoinLadderPaymentViewModel : BaseViewModel
    {
        private VmLadderInfo _data;

        public JoinLadderPaymentViewModel()
        {
            CreditCard = new CreditCard();
        }

        public VmLadderInfo Data
        {
            get { return _data; }
            set
            {
                _data = value;
                // Notifies bound views so they refresh when a different ladder is assigned.
                OnPropertyChanged(nameof(Data));
            }
        }

        public CreditCard CreditCard { get; set; }

        public async Task<GenericApiModelV2<JoinLadderResponse>> JoinLadderWithFee(JoinLadderWithFeeFilter postModel)
        {
            return await App.ApiManager.JoinLadderWithFee(postModel);
        }
    }
}
