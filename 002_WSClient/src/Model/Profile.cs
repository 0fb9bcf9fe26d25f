/*
 * Permission set: a numeric Rights value and a list of independent boolean Can properties.
 */
namespace WSClient.Model
{
	public class Profile
	{
		/// <summary>
		/// Rights is kept apart from the Can properties: setting it changes none of them, and
		/// nothing here decodes it.
		/// </summary>
		public long Rights { 
			get; 
			set; 
		}

		/// <summary>
		/// A new Profile has Rights 0 and every Can property false, so it grants nothing until
		/// filled in.
		/// </summary>
		public bool CanDoNewCard { 
			get; 
			set; 
		}

		public bool CanChargeCredits { 
			get; 
			set; 
		}

		public bool CanDischargeCredits { 
			get; 
			set; 
		}

		public bool CanChargePoints { 
			get; 
			set; 
		}

		public bool CanDischargePoints { 
			get; 
			set; 
		}

		public bool CanDoSale { 
			get; 
			set; 
		}

		public bool CanApplyDiscount { 
			get; 
			set; 
		}

		public bool CanAcceptVouchers { 
			get; 
			set; 
		}

		public bool CanDeliverPromotions { 
			get; 
			set; 
		}

		/// <summary>
		/// Paired abilities such as CanLockCard and CanUnlockCard are separate values; having one
		/// does not imply the other.
		/// </summary>
		public bool CanLockCard { 
			get; 
			set; 
		}

		public bool CanUnlockCard { 
			get; 
			set; 
		}

		public bool CanReplaceCard { 
			get; 
			set; 
		}

		public bool CanSearchCustomer { 
			get; 
			set; 
		}

		public bool CanExchangePrizes { 
			get; 
			set; 
		}

		public bool CanDeliverPrizes { 
			get; 
			set; 
		}

		public bool CanExtendExpirationDate { 
			get; 
			set; 
		}

		public bool CanModifyCategory { 
			get; 
			set; 
		}

		public bool CanDeliverStatusPoints { 
			get; 
			set; 
		}

        public bool CanRequestPoints
        {
            get;
            set;
        }

		/// <summary>
		/// CanCancelTransaction, CanCancelOtherTerminalTransactions and CanCancelTransactionById
		/// are also independent; none implies another.
		/// </summary>
		public bool CanCancelTransaction { 
			get; 
			set; 
		}

		public bool CanTransferPoints { 
			get; 
			set; 
		}

		public bool CanCancelOtherTerminalTransactions { 
			get; 
			set; 
		}

		public bool CanCancelTransactionById { 
			get; 
			set; 
		}
	
		public bool CanLockCustomers { 
			get; 
			set; 
		}

		public bool CanUnlockCustomers { 
			get; 
			set; 
		}

		public bool CanModifyCustomer { 
			get; 
			set; 
		}

        public bool CanDoCheckIn { 
            get; 
            set; 
        }

        public bool CanDoCheckOut { 
            get; 
            set; 
        }
	}
}
